/*
 * Drives the fight screen's UI. It finds score, time, name, round and button widgets under the UI
 * root, then updates them as the fight controller reports scores, time, rounds and results. At a
 * match end, Win, Lose and ChampionWin choose between the shared finish panel, the championship
 * panel and the ranking result panel by game mode. Revives and moves to the next championship
 * round reset the model's scores and restart a round through the fight controller.
 * InitiateFightView must run before the other members, and InitiateData before
 * SetPlayerControllPanelSprite, because those calls fill the widget fields the other methods read.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Every widget field stays null until the matching Initiate method has looked it up by child name.
/// A renamed child in the UI hierarchy makes that lookup fail.
/// </summary>
public class FightView : MVC_View {

    private UISprite AttackSprite;
    private UISprite SkillSprite;
    private UISprite BlockSprite;

    /// <summary>
    /// Maps a skill name from saved preferences to the atlas sprite shown on a control button. An
    /// unknown or null name falls back to the same sprite as "AttackSmall", so a button always gets
    /// a sprite name.
    /// </summary>
    string SpriteNameGet(string skillName)
    {
        switch (skillName)
        {
            case "AttackSmall":
                return "tuci";
            case "AttackBig":
                return "tuciciji";
            case "AttackTwice":
                return "shuangciji";
            case "AttackTwice_Slow":
                return "shuangpi";
            case "Block":
                return "fangyu";
            case "Block_Reactive":
                return "gedangfanji";
            case "BrokenAttack":
                return "pofang";
            case "Evade_Reactive":
                return "gedangfanji2";
            case "LightAttack":
                return "diantou";
            case "Retreat":
                return "houtiao";
            default:
                return "tuci";
        }
    }

    /// <summary>
    /// Needs InitiateData first, because the three button sprites are looked up there. The three
    /// saved skill slots fill the three buttons in order: slot 1 goes to Attack, slot 2 to Skill
    /// and slot 3 to Block.
    /// </summary>
    public void SetPlayerControllPanelSprite()
    {
        AttackSprite.spriteName = SpriteNameGet(PlayerPrefsManager.Skill_1_Name);
        // Pixel-perfect sizing runs first so that the fixed 0.8 scale is applied on top of the
        // sprite's native size.
        AttackSprite.MakePixelPerfect();
        AttackSprite.transform.localScale = Vector3.one * 0.8f;

        SkillSprite.spriteName = SpriteNameGet(PlayerPrefsManager.Skill_2_Name);
        SkillSprite.MakePixelPerfect();
        SkillSprite.transform.localScale = Vector3.one * 0.8f;

        BlockSprite.spriteName = SpriteNameGet(PlayerPrefsManager.Skill_3_Name);
        BlockSprite.MakePixelPerfect();
        BlockSprite.transform.localScale = Vector3.one * 0.8f;

    }

    /// <summary>
    /// Counts paid revives in this view's lifetime. Lose offers the revive button only while this
    /// is 0, so one revive is allowed per fight.
    /// </summary>
    private int _revieTimes = 0;
    public int RevieTimes { get { return _revieTimes; } }

    /// <summary>
    /// These three flags record which championship round (1, 2 or 3) a revive happened in. They are
    /// set only by RevivePlayer and never cleared here.
    /// </summary>
    private bool isRevieFirsrt = false;
    public bool IsRevieFirst { get { return isRevieFirsrt; } }
    private bool isReviveSecond = false;
    public bool IsReviveSecond { get { return isReviveSecond; } }
    private bool isReviveThird = false;
    public bool IsReviveThird { get { return isReviveThird; } }

    #region GameFinishUI Relative
    private GameFinishUI gameFinishUI;
    private ShopManager shop;

    private UISprite rankingContinueBack;
    private UISprite rankingContinueFoward;
    private UISprite rankingHomeBack;
    private UISprite rankingHomeFoward;
    private GameObject rankingParent;

    /// <summary>
    /// Handles the championship revive button, which is subscribed only in ChampionShip mode. That
    /// is also the only mode where shop is created. A false argument leaves the fight for the game
    /// menu scene.
    /// </summary>
    void ReviveBtnMethod(bool canRevie)
    {
        if (canRevie == false)
        {
            Singleton<SceneManager>.Instance.LoadScene(SceneName.GameMenuScene);
            return;
        }
        int cost = 10;
        // A revive costs 10 diamonds. With 15 diamonds, for example, the player keeps 5 and the
        // round restarts. With 9 diamonds nothing is spent and the shop panel opens instead.
        if (PlayerPrefsManager.Diamond >= cost)
        {
            PlayerPrefsManager.Diamond -= cost;
            RevivePlayer();
        }
        else
        {
            shop.SetSkipPanel(true, false, true);
        }
    }

    /// <summary>
    /// 玩家复活
    /// </summary>
    public void RevivePlayer()
    {
        // Resets both scores before restarting the round the player lost, so the round starts
        // again from 0–0 rather than with the losing score.
        Platform.HideFeatureView();
        gameFinishUI.gameObject.SetActiveRecursively(false);
        fightController.model.EnemyScore = 0;
        fightController.model.PlayerScore = 0;
        int curRound = fightController.model.curRound;
        fightController.StartChampion(curRound);
        // A round outside 1 to 3 sets no flag, but it still counts toward the revive total.
        if (curRound == 1) isRevieFirsrt = true;
        else if (curRound == 2) isReviveSecond = true;
        else if (curRound == 3) isReviveThird = true;
        _revieTimes += 1;
        // Removes the back handler pushed while the finish screen was open, so the back key no
        // longer acts on the closed panel.
        BackListener.RemoveTopMethod();
    }

    /// <summary>
    /// Wires the finish panel's button events to this view. Retry always reloads the fighting
    /// scene. The next button goes back to the menu while NewbieGuide_2 is set, and otherwise moves
    /// to the next championship round.
    /// </summary>
    void gameFinishUISet()
    {
        gameFinishUI = GameFinishUI.GetFinishUI(this.transform);
        gameFinishUI.E_RetryEvent += RetryButtonMethod;
        if (GameData.gameMode == GameMode.ChampionShip)
        {
            gameFinishUI.E_ChampionshipRevive += ReviveBtnMethod;
            shop = ShopManager.GetShopManager(this.transform);
        }
        if (PlayerPrefsManager.NewbieGuide_2)
        {
            gameFinishUI.E_NextButtonMethod += BackToMenu;
        }
        else
        {
            gameFinishUI.E_NextButtonMethod += NextChampionship;
        }
    }
    void RetryButtonMethod()
    {
        Singleton<SceneManager>.Instance.LoadScene(SceneName.FightingScene);
    }
    /// <summary>
    /// Fills the ranking result panel from arguments and saved data, then adds click and press
    /// handlers to its Continue and Home buttons. Both buttons lead to the main menu scene, but
    /// Continue first sets isShowArena. A back handler leading to the main menu is pushed as well.
    /// </summary>
    void RankingResultShow(bool isWin , int gemValue)
    {
        rankingParent.SetActiveRecursively(true);
        Transform panelTrans = rankingParent.transform;

        UISprite result = panelTrans.Find("Result_Sprite").GetComponent<UISprite>();

        if (isWin)
        {
            result.spriteName = "you-win";
        }
        else
        {
            result.spriteName = "you-lose";
        }

        UILabel gemLabel = panelTrans.Find("Reward_Label").Find("Value_Label").GetComponent<UILabel>();
        gemLabel.text = gemValue.ToString();
        UILabel rankingLabel = panelTrans.Find("Rank_Label").Find("Ranking").GetComponent<UILabel>();
        rankingLabel.text = PlayerPrefsManager.playerRanking.ToString();
        UIEventListener.Get(panelTrans.Find("Continue_Button").gameObject).onClick += (GameObject button) =>
        {
            GameData.isShowArena = true;
            Singleton<SceneManager>.Instance.LoadScene(SceneName.MainMenuScene);
        };
        // Press-down and release swap both the button background and its icon, which gives visual
        // feedback while the button is held.
        UIEventListener.Get(panelTrans.Find("Continue_Button").gameObject).onPress += (GameObject button, bool isPressed) =>
        {
            if (isPressed)
            {
                rankingContinueBack.spriteName = "Down_button2";
                rankingContinueFoward.spriteName = "continue2";
            }
            else
            {
                rankingContinueBack.spriteName = "Down_button1";
                rankingContinueFoward.spriteName = "continue";
            }
        };
        UIEventListener.Get(panelTrans.Find("Home_Button").gameObject).onClick += (GameObject button) =>
        {
            Singleton<SceneManager>.Instance.LoadScene(SceneName.MainMenuScene);
        };
        UIEventListener.Get(panelTrans.Find("Home_Button").gameObject).onPress += (GameObject button, bool isPressed) =>
        {
            if (isPressed)
            {
                rankingHomeBack.spriteName = "Down_button2";
                rankingHomeFoward.spriteName = "home2";
            }
            else
            {
                rankingHomeBack.spriteName = "Down_button1";
                rankingHomeFoward.spriteName = "home";
            }
        };

        Platform.MySmallAdsCountShow();
        Platform.ShowFeatureView();

        BackListener.PushBackMethod(() =>
        {
            Singleton<SceneManager>.Instance.LoadScene(SceneName.MainMenuScene);
        });
    }
    #endregion

    private UILabel playerNameLabel;
    private UILabel enemyNameLabel;

    public void SetEnemyName(string name)
    {
        enemyNameLabel.text = name;
    }

    /// <summary>
    /// The enemy name is drawn from a random key between 1 and Count inclusive, since the integer
    /// Random.Range excludes its upper bound. This assumes the name table's keys run from 1 up to
    /// its count with no gaps. For example, with 20 names a key from 1 to 20 is picked.
    /// </summary>
    public void UpdateNameLabel()
    {
        playerNameLabel.text = PlayerPrefsManager.PlayerName;
        var nameCount = CSVManager.Instance.CSV_NameDic.Count;
        var nameID = Random.Range(1, nameCount + 1);
        enemyNameLabel.text = CSVManager.Instance.CSV_NameDic[nameID].Name;
    }

    #region Initiate Name & UI
    private UILabel PlayerScoreLabel;
    private UILabel EnemyScoreLabel;
    private UILabel TimeLabel;
    public TweenColor blackBoardTween;
    private CameraController cameraController;
    private FightController fightController;
    private GameObject finalRound_Obj;
    private GameObject normalRound_Obj;
    private UISprite numSprite;

    /// <summary>
    /// This name is the key the main controller uses for this view's controller and model, as
    /// GetController and GetModel with "FightUI" show further down.
    /// </summary>
    protected override void InitiateName()
    {
        _name = "FightUI";
    }
    public void InitiateFightView(Transform UIRoot)
    {
        #region Initiate UIPanel
        Transform UpperPanel = UIRoot.Find("Upper_Panel");

        PlayerScoreLabel = UpperPanel.Find("PlayerInfo_Sprite").Find("Score_Label").GetComponent<UILabel>();
        EnemyScoreLabel = UpperPanel.Find("EnemyInfo_Sprite").Find("Score_Label").GetComponent<UILabel>();
        TimeLabel = UpperPanel.Find("Time_Sprite").Find("Time_Label").GetComponent<UILabel>();
        blackBoardTween = UIRoot.Find("BlackBoard_Sprite").GetComponent<TweenColor>();

        cameraController = Camera.main.GetComponent<CameraController>();

        // Runs before fightController is fetched. gameFinishUISet only subscribes handlers, and
        // those handlers read fightController later when they fire.
        gameFinishUISet();

        fightController = Singleton<MVC_MainController>.Instance.GetController<FightController>("FightUI");
        finalRound_Obj = UIRoot.Find("FinalRound_Sprite").gameObject;
        normalRound_Obj = UIRoot.Find("Round_Sprite").gameObject;
        numSprite = normalRound_Obj.transform.Find("Num_Sprite").GetComponent<UISprite>();

        playerNameLabel = UpperPanel.Find("PlayerInfo_Sprite").Find("Name_Label").GetComponent<UILabel>();
        enemyNameLabel = UpperPanel.Find("EnemyInfo_Sprite").Find("Name_Label").GetComponent<UILabel>();

        // The ranking panel is found under this view's own transform, not under the UIRoot
        // argument.
        rankingParent = transform.Find("RankingFinish_Sprite").gameObject;
        rankingContinueBack = rankingParent.transform.Find("Continue_Button").GetComponent<UISprite>();
        rankingContinueFoward = rankingContinueBack.transform.Find("Sprite").GetComponent<UISprite>();
        rankingHomeBack = rankingParent.transform.Find("Home_Button").GetComponent<UISprite>();
        rankingHomeFoward = rankingHomeBack.transform.Find("Sprite").GetComponent<UISprite>();
        #endregion
    }

    /// <summary>
    /// Coroutine for a fade-out and fade-in transition. It plays the tween forward and waits its
    /// duration, resets the camera and both characters, and then runs midCall. After that it plays
    /// the tween in reverse and calls callBack when the reverse play finishes.
    /// </summary>
    public IEnumerator blackBoardFlicker(PlayerController player, EnemyController enemy, Void_NoneHandler callBack = null, Void_NoneHandler midCall = null)
    {
        // Clears finish handlers left from an earlier run, so an old callBack cannot fire again
        // when this reverse play ends.
        blackBoardTween.onFinished.Clear();
        blackBoardTween.PlayForward();

        yield return new WaitForSeconds(blackBoardTween.duration);

        cameraController.ResetCameraPosition();
        player.ResetCharactor();
        enemy.ResetCharactor();

        if (midCall != null) midCall();

        EventDelegate onFinished = new EventDelegate(() =>
        {
            if (callBack != null) callBack();
        });
        // The finish handler is attached only when a callback exists. With no callback, the
        // reverse play ends with no handler at all.
        if (callBack != null) blackBoardTween.SetOnFinished(onFinished);
        blackBoardTween.PlayReverse();
    }

    /// <summary>
    /// 初始化面板得分和时间
    /// </summary>
    /// <param name="gameMode"></param>
    public void InitiateData(GameMode gameMode)
    {
        UpdateScore(0, 0);

        // Sets the starting clock value by mode. Ranking uses the AttackOnce length, and
        // ChampionShip uses the Regular length. Any other mode leaves the time label as it was.
        switch (gameMode)
        {
            case GameMode.AttackOnce:
            case GameMode.Ranking:
                UpdateTime(GameData.AttackOnceLength);
                break;
            case GameMode.Time:
                UpdateTime(GameData.TimeLength);
                break;
            case GameMode.Regular:
            case GameMode.ChampionShip:
                UpdateTime(GameData.RegularLength);
                break;
            default:
                break;
        }

        Transform controlPanelTrans = transform.Find("Player_Control_Panel");
        AttackSprite = controlPanelTrans.Find("Attack_Button").Find("Sprite").GetComponent<UISprite>();
        SkillSprite = controlPanelTrans.Find("Skill_Button").Find("Sprite").GetComponent<UISprite>();
        BlockSprite = controlPanelTrans.Find("Block_Button").Find("Sprite").GetComponent<UISprite>();
    }

    public void InitiateCompetition()
    {
        normalRound_Obj.SetActiveRecursively(true);
        numSprite.spriteName = "round_1";
    }

    public void Competition_2()
    {
        normalRound_Obj.SetActiveRecursively(true);
        numSprite.spriteName = "round_2";
    }

    public void Competition_3()
    {
        finalRound_Obj.SetActiveRecursively(true);
    }

    public void CloseCompetition()
    {
        normalRound_Obj.SetActiveRecursively(false);
        finalRound_Obj.SetActiveRecursively(false);
    }

    #endregion

    /// <summary>
    /// Shows the normal win panel with its home button for a final championship win. ChampionWin
    /// leads here through the controller's CompetitionFinalWin.
    /// </summary>
    public void FinalWinButtonShow(int gold, int StarCount)
    {
        gameFinishUI.NormalResultSet(true);
        gameFinishUI.NormalGoldValueChange(gold);
        gameFinishUI.StarCountShow(StarCount);
        gameFinishUI.HomeButtonShow(true);
        gameFinishUI.NormalPanelShow(true);
    }
    /// <summary>
    /// 游戏结束后 显示蜂窝币和星星 以及一些状态
    /// </summary>
    /// <param name="currency">蜂窝币</param>
    /// <param name="StarCount">星星</param>
    public void Win(int currency, int StarCount)
    {
        if (GameData.gameMode != GameMode.Ranking)
        {
            gameFinishUI.NormalResultSet(true);
            gameFinishUI.NormalGoldValueChange(currency);
            gameFinishUI.StarCountShow(StarCount);
            gameFinishUI.NormalPanelShow(true);
        }
        else
        {
            RankingResultShow(true, currency);
        }
    }

    /// <summary>
    /// 赢得championship时的显示
    /// </summary>
    /// <param name="gold"></param>
    /// <param name="StarCount"></param>
    public void ChampionWin(int gold, int StarCount, FightModel model)
    {
        // Rounds other than 3 and 4 show the per-round championship panel. Rounds 3 and 4 pass the
        // win to the controller as a final win.
        if (model.curRound != 3 && model.curRound != 4)
        {
            gameFinishUI.ChampionShipPanelShow(true, model.curRound);
        }
        else fightController.CompetitionFinalWin(gold, StarCount);
    }

    /// <summary>
    /// 游戏结束后 显示失败的一些状态
    /// </summary>
    public void Lose()
    {
        if (GameData.gameMode == GameMode.ChampionShip)
        {
            // The result panel is shown as a loss with zero gold and zero stars. In ChampionShip
            // mode it also offers a revive, but only if none has been used yet.
            gameFinishUI.RevieButtonShow(_revieTimes == 0);
            gameFinishUI.NormalResultSet(false);
            gameFinishUI.NormalGoldValueChange(0);
            gameFinishUI.StarCountShow(0);
            gameFinishUI.NormalPanelShow(true);
        }
        else if (GameData.gameMode != GameMode.Ranking)
        {
            gameFinishUI.NormalResultSet(false);
            gameFinishUI.NormalGoldValueChange(0);
            gameFinishUI.StarCountShow(0);
            gameFinishUI.NormalPanelShow(true);
        }
        else
        {
            RankingResultShow(false, 0);
        }
    }

    /// <summary>
    /// 游戏过程中不断的更新得分
    /// </summary>
    /// <param name="playerScore">玩家得分</param>
    /// <param name="enemyScore">敌人得分</param>
    public void UpdateScore(int playerScore, int enemyScore)
    {
        PlayerScoreLabel.text = playerScore.ToString();
        EnemyScoreLabel.text = enemyScore.ToString();
    }

    /// <summary>
    /// 游戏过程中不断的更新时间
    /// </summary>
    /// <param name="remainingTime"></param>
    public void UpdateTime(int remainingTime)
    {
        // Formats whole seconds as minutes and zero-padded seconds. For example, 125 gives minute
        // 2 and second 5, which is shown as "2 : 05", and 600 is shown as "10 : 00".
        int minute = remainingTime / 60;
        int second = remainingTime % 60;
        string value;
        if (second < 10)
            value = "0" + second;
        else value = second.ToString();
        TimeLabel.text = minute + " : " + value;
    }

    /// <summary>
    /// Moves from round 1 to round 2, or from round 2 to round 3, after resetting both scores. Any
    /// other round changes nothing, but the normal panel is still hidden.
    /// </summary>
    void NextChampionship()
    {
        FightModel model = Singleton<MVC_MainController>.Instance.GetModel<FightModel>("FightUI");
        model.EnemyScore = 0;
        model.PlayerScore = 0;
        // This local variable hides the field of the same name. It is fetched with the same
        // "FightUI" key, so it refers to the same controller the field does.
        FightController fightController = Singleton<MVC_MainController>.Instance.GetController<FightController>("FightUI");
        switch (fightController.model.curRound)
        {
            case 1:
                fightController.StartChampion(2);
                break;
            case 2:
                fightController.StartChampion(3);
                break;
            default:
                break;
        }
        gameFinishUI.NormalPanelShow(false);
    }
    void BackToMenu()
    {
        Singleton<SceneManager>.Instance.LoadScene(SceneName.GameMenuScene);
    }
}
