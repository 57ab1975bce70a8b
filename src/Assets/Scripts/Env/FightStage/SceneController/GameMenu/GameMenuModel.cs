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
            for (int idx = 1; idx < 10; idx++)
            {
                for (int idy = 1; idy < 7; idy++)
                {
                    if (PlayerPrefsManager.GetAllLevelState(idx, idy) == 0)
                    {
                        if (idy == 1)
                        {
                            if (idx == 1)
                                return 1;
                            else
                                return idx - 1;
                        }
                        else
                            return idx;
                    }
                }
            }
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
