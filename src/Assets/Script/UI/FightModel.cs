/*
 * Holds the fight's two scores and the championship round, and settles the reward for a win. Each
 * score setter stores its value and raises E_ScoreUpdate with both scores; FightController
 * connects that event to the view. Win reads the city table from CSVManager and the current mode
 * and level from GameData to choose the gold, then adds it to PlayerPrefsManager.
 */
using UnityEngine;
using System.Collections.Generic;
public class FightModel : MVC_Model {

    public Void_Int_IntHandler E_ScoreUpdate;
    private int enemyScore;
    private int playerScore;
    /// <summary>
    /// Rounds 1–3 are championship rounds, and FightController sets 4 after the final win.
    /// </summary>
    public int curRound = 1;


    public int EnemyScore
    {
        get { return enemyScore; }
        set
        {
            enemyScore = value;
            E_ScoreUpdate(playerScore, enemyScore);
        }
    }

    public int PlayerScore
    {
        get { return playerScore; }
        set
        {
            playerScore = value;
            E_ScoreUpdate(playerScore, enemyScore);
        }
    }

    public void Win(out int gold)
    {
        // During the second newbie guide the reward is city 1's first-level gold whatever the
        // mode, and the guide flag is cleared. Otherwise Level is 1-based, so level 2 reads
        // RegularGoldWin[1], and championship rounds 1–2 earn nothing.
        gold = 0;
        Dictionary<int, CSV_City> dic = CSVManager.Instance.CSV_CityDic;
        if (PlayerPrefsManager.NewbieGuide_2)
        {
            gold = (int)(dic[1].RegularGoldWin[0]);
            PlayerPrefsManager.NewbieGuide_2 = false;

        }
        else
        {

            int cityId = GameData.CurCityID;

            CSV_City city = dic[cityId];
            switch (GameData.gameMode)
            {
                case GameMode.AttackOnce:
                case GameMode.Time:
                case GameMode.Regular:
                    gold = (int)(city.RegularGoldWin[GameData.Level - 1]);
                    break;
                case GameMode.ChampionShip:
                    if (this.curRound == 3 || this.curRound == 4)
                    {
                        gold = (int)(city.RegularGoldWin[GameData.Level - 1]);
                    }
                    break;
                case GameMode.Ranking:
                    // A lower ranking number is better. A player ranked 12 who beats level 8 earns
                    // 10 and becomes ranked 8, while beating level 15 earns 0.
                    if (PlayerPrefsManager.playerRanking > GameData.rankingLevel)
                    {
                        gold = 10;
                        PlayerPrefsManager.playerRanking = GameData.rankingLevel;
                    }
                    else
                    {
                        gold = 0;
                    }
                    break;
            }
        }


        // Ranking rewards are added to both diamonds and gold.
        if (GameData.gameMode == GameMode.Ranking)
        {
            PlayerPrefsManager.Diamond += gold;
        }

        PlayerPrefsManager.Gold += gold;
    }

    protected override void InitiateName()
    {
        _name = "FightUI";
    }
}
