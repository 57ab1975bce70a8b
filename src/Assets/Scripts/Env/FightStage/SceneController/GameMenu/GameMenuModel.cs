/*
 * Holds the game menu's data: three fixed limit values, the highest playable city worked out from
 * saved level states, and gold and diamond values that read and write straight through
 * PlayerPrefsManager with no local copy. It registers under the name "GameMenu".
 */
using UnityEngine;

public class GameMenuModel : MVC_Model
{
    public int OnceAttackLimit = 2;
    public int TimeLimit = 3;
    public int ChampionShipLimit = 4;

    public int MaxCityID
    {
        get
        {
            // Scans cities 1 to 9 and levels 1 to 6 in order and stops at the first locked level.
            // Example: if city 3 level 1 is locked, the result is 2; if city 2 level 4 is locked,
            // the result is 2.
            for (int cityID = 1; cityID < 10; cityID++)
            {
                for (int levelID = 1; levelID < 7; levelID++)
                {
                    if (PlayerPrefsManager.GetAllLevelState(cityID, levelID) == LevelState.Lock)
                    {
                        // A locked first level means the city itself is not reached, so the
                        // previous city is returned; city 1 is returned even when its own first
                        // level is locked.
                        if (levelID == 1)
                        {
                            if (cityID == 1)
                                return 1;
                            else
                                return cityID - 1;
                        }
                        else
                            return cityID;
                    }
                }
            }
            // Reached only when no scanned level is locked.
            return 9;
        }
    }

    public int CurGold
    {
        get
        {
            return PlayerPrefsManager.Gold;
        }
        set
        {
            PlayerPrefsManager.Gold = value;
        }
    }
    public int CurDiamond
    {
        get
        {
            return PlayerPrefsManager.Diamond;
        }
        set
        {
            PlayerPrefsManager.Diamond = value;
        }
    }

    public void InitiateData()
    {

    }

    protected override void InitiateName()
    {
        _name = "GameMenu";
    }
}
