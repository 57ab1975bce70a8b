/*
 * Runs the fight screen. Start wires the view, timer, score events, cached scene objects, pause
 * handling and opponent naming, then starts the camera entrance, whose finish event calls
 * CompetitionStart. Every match then goes through the StartGame coroutine, which slides or fades a
 * "ready" banner in and out and finally calls Judgment.GameStart. Championship mode adds a
 * three-round chain that picks opponents from seven random names, shows a round board through
 * delayBordeShow, and tracks progress in model.curRound. Win and FightModel.Win read curRound to
 * decide stars and gold. Pause, continue and the back key toggle Time.timeScale and the player's
 * input flag.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class FightController : MVC_Controller
{

    public FightView view;
    public FightModel model;

    private MyTimer myTimer;
    private Judgment judegment;
    private GameObject readySpriteBack;
    private TweenPosition readyTween;
    private PlayerController player;
    private EnemyController enemy;
    private TweenAlpha controllTween;
    private TweenAlpha upperTween;
    private ChampionshipUI championshipUI;
    private TweenAlpha readyAlphaTween;
    private CameraController cameraController;

    /// <summary>
    /// Shared by all five control buttons. SetButtonSprite swaps between the two names on press and
    /// release.
    /// </summary>
    private const string pressedSpriteName = "anniu";
    private const string normalSpriteName = "anniu2";

    private UISprite fowardSprite;
    private UISprite backSprite;
    private UISprite attackSprite;
    private UISprite defenceSprite;
    private UISprite skillSprite;

    PauseController pauseController;
    /// <summary>
    /// Seven first-round names. Index 0 is the round-one opponent, and indices 1–5 feed the second
    /// round.
    /// </summary>
    string[] championShipNames = new string[7];
    /// <summary>
    /// Second-round opponents picked from championShipNames. Index 0 is fought in round two, and
    /// indices 1–2 are the candidates for round three.
    /// </summary>
    string[] championShipSecondNames = new string[3];
    string championShipThirdName;

    /// <summary>
    /// In non-championship modes the control and upper panels fade in when the camera entrance
    /// ends; that handler is subscribed before CompetitionStart, so it runs first. In championship
    /// mode the panels wait for the championship UI's start callback instead.
    /// </summary>
    void InitiateCameraControllerSetting()
    {
        cameraController = Camera.main.GetComponent<CameraController>();

        //设置非爬塔模式 镜头动画后出现ui
        if (GameData.gameMode != GameMode.ChampionShip)
        {
            cameraController.E_EntranceFinish += delegate()
            {
                UITweenShow(true);
            };

            cameraController.E_EntranceFinish += CompetitionStart;
        }
        else
        {
            cameraController.E_EntranceFinish += CompetitionStart;
        }



    }

    public void SetButtonSprite(int index, bool isPressed)
    {
        // Index 0 is back, 1 forward, 2 attack, 3 skill and 4 defence. Other values change
        // nothing.
        switch (index)
        {
            case 0: //back
                if (isPressed)
                {
                    backSprite.spriteName = pressedSpriteName;
                }
                else
                {
                    backSprite.spriteName = normalSpriteName;
                }
                break;
            case 1://forward
                if (isPressed)
                {
                    fowardSprite.spriteName = pressedSpriteName;
                }
                else
                {
                    fowardSprite.spriteName = normalSpriteName;
                }
                break;
            case 2://attack
                if (isPressed)
                {
                    attackSprite.spriteName = pressedSpriteName;
                }
                else
                {
                    attackSprite.spriteName = normalSpriteName;
                }
                break;
            case 3://skill
                if (isPressed)
                {
                    skillSprite.spriteName = pressedSpriteName;
                }
                else
                {
                    skillSprite.spriteName = normalSpriteName;
                }
                break;
            case 4://defence
                if (isPressed)
                {
                    defenceSprite.spriteName = pressedSpriteName;
                }
                else
                {
                    defenceSprite.spriteName = normalSpriteName;
                }
                break;
        }
    }

    private void ContinueMethod()
    {

        // Restores normal time and lets the player press buttons again, undoing PauseMethod.
        Time.timeScale = 1;
        player.canPressButton = true;
    }

    private void PauseMethod()
    {

        // Freezes scaled time and blocks player input. The WaitForSeconds steps in this class's
        // coroutines also halt at time scale 0.
        Time.timeScale = 0;
        player.canPressButton = false;
    }

    void InitiatePauseController()
    {
        pauseController = PauseController.GetPauseObj(this.transform, 3);
        pauseController.E_Continue += ContinueMethod;
        pauseController.E_Pause += PauseMethod;


        // The on-screen pause button and the back key (set in Start) both call the pause
        // controller's PauseMethod.
        UIEventListener.Get(transform.Find("Upper_Panel").Find("Pause_Button").gameObject, true).onClick += pauseController.PauseMethod;
    }


    protected override void Start()
    {
        // Order matters here. InitiateTime sets myTimer before RegisterEvent subscribes to it.
        // InitiateData fills player, enemy, championshipUI and cameraController, which are all
        // used later in this method.
        base.Start();

        view.InitiateFightView(transform);
        view.InitiateData(GameData.gameMode);
        InitiateTime();
        RegisterEvent();
        InitiateData();
        InitiatePauseController();
        view.SetPlayerControllPanelSprite();
        
        // During the second newbie guide no opponent name is set.
        if (!PlayerPrefsManager.NewbieGuide_2)
        {
            if (GameData.gameMode == GameMode.Ranking)
            {
                view.SetEnemyName(PlayerPrefsManager.GetRankingName(GameData.rankingLevel));
            }
            else if (GameData.gameMode == GameMode.ChampionShip)
            {

                // Shows and then immediately closes the championship panel before the first-round
                // info is filled in.
                championshipUI.ChampionShipShow();
                championshipUI.ChampionShipClose(null);

                int capacity = CSVManager.Instance.CSV_NameDic.Count;
				for(int i = 0; i < championShipNames.Length;i++)
				{
					// Random.Range with ints excludes the upper bound, so the keys run from 1 to
					// capacity inclusive. With 20 names, each pick is one of keys 1–20, and the
					// same name can be picked more than once.
					int index = UnityEngine.Random.Range(1,capacity+1);
					championShipNames[i] = CSVManager.Instance.CSV_NameDic[index].Name;
				}
                view.SetEnemyName(championShipNames[0]);
                championshipUI.SetFirstRoundInfo(championShipNames);
            }
            else
            {
                view.UpdateNameLabel();
            }
        }

        cameraController.StartCameraEntranceAnimation();
        MonoSingleton<AudioManager>.Instance.PlayNoisyBgm();


        // The device back action opens the pause panel.
        BackListener.ChangeBaseBack(delegate()
        {

            pauseController.PauseMethod(null);

        });

        // The first level of city 1 always uses enemy cloth 2, and every other fight gets a random
        // cloth.
        if(GameData.Level == 1 && GameData.CurCityID == 1)
        {
            enemy.ChangeEnemyCloth(2);
        }
        else
        {
            enemy.RandomEnemyCloth();

        }
    }

    /// <summary>
    /// initiate all data set
    /// </summary>
    private void InitiateData()
    {
        // Judgment, the timer and the scene controller live on the GameManager's camera, so these
        // lookups need GameManager to be set up already.
        judegment = MonoSingleton<GameManager>.Instance.myCamera.GetComponent<Judgment>();

        readySpriteBack = this.transform.Find("Ready_Sprit").gameObject;
        readyTween = readySpriteBack.transform.Find("Ready_Sprit").GetComponent<TweenPosition>();
        FightSceneController fightContoller = MonoSingleton<GameManager>.Instance.myCamera.GetComponent<FightSceneController>();
        player = fightContoller.player.GetComponent<PlayerController>();
        enemy = fightContoller.enemy.GetComponent<EnemyController>();

        Transform playerControllPanel = transform.Find("Player_Control_Panel");
        fowardSprite = playerControllPanel.Find("Foward_Button").GetComponent<UISprite>();
        backSprite = playerControllPanel.Find("Back_Button").GetComponent<UISprite>();
        skillSprite = playerControllPanel.Find("Skill_Button").GetComponent<UISprite>();
        attackSprite = playerControllPanel.Find("Attack_Button").GetComponent<UISprite>();
        defenceSprite = playerControllPanel.Find("Block_Button").GetComponent<UISprite>();

        InitiateCameraControllerSetting();
        controllTween = transform.Find("Player_Control_Panel").GetComponent<TweenAlpha>();
        upperTween = transform.Find("Upper_Panel").GetComponent<TweenAlpha>();
        // Both fade tweens share one finish rule: AlphaTweenFinishDeActiveObj hides the panel only
        // after a fade out.
        controllTween.onFinished.Add(new EventDelegate(() =>
        {
            AlphaTweenFinishDeActiveObj(controllTween);
        }));
        upperTween.onFinished.Add(new EventDelegate(() =>
        {
            AlphaTweenFinishDeActiveObj(upperTween);
        }));

        championshipUI = transform.Find("Championship_Panel").GetComponent<ChampionshipUI>();

        readyAlphaTween = transform.Find("Ready_Sprit").GetComponent<TweenAlpha>();

    }

    void AlphaTweenFinishDeActiveObj(TweenAlpha tween)
    {
        // A value of 0 means the tween ended fully transparent, i.e. after PlayReverse. A finished
        // fade in leaves the object active.
        if (tween.value == 0)
        {
            tween.gameObject.SetActiveRecursively(false);
        }
    }

    public void UITweenShow(bool isShow, float delayTime = 0)
    {
        if (isShow)
        {
            // The objects are reactivated first because an earlier fade out may have deactivated
            // them.
            controllTween.gameObject.SetActiveRecursively(true);
            upperTween.gameObject.SetActiveRecursively(true);

            // The delay is applied only when showing.
            controllTween.delay = delayTime;
            upperTween.delay = delayTime;

            controllTween.PlayForward();
            upperTween.PlayForward();
        }
        else
        {
            controllTween.PlayReverse();
            upperTween.PlayReverse();
        }
    }

    public void BlackBoardColorTween(Void_NoneHandler callBack = null,Void_NoneHandler midCall = null)
    {
        StartCoroutine(view.blackBoardFlicker(player, enemy, callBack,midCall));
    }

    /// <summary>
    /// 竞技场 开始
    /// </summary>
    public void CompetitionStart()
    {
        // Outside championship mode the match starts with the sliding ready banner. In
        // championship mode round one starts, flagged as a revive once the view has counted at
        // least one revive.
        if (GameData.gameMode != GameMode.ChampionShip)
        {
            StartCoroutine(StartGame(true));
        }
        else
        {
            if (view.RevieTimes == 0)
            {
                StartCoroutine(IE_CompetitionStart());
            }
            else
            {
                StartCoroutine(IE_CompetitionStart(true));
            }
        }
    }

    public void ResetState()
    {
        StartCoroutine(StartGame());
    }

    IEnumerator IE_CompetitionStart(bool isRevie = false)
    {
        // Waits one frame before resetting the judgment and setting round 1.
        yield return 0;
        judegment.NextMatchReset();

        model.curRound = 1;

        // Registers what the championship UI runs to begin the match: the round board after a
        // delay, and the control panels fading in at once.
        championshipUI.RegiSterGameStartMethod(delegate()
        {
            StartCoroutine(delayBordeShow(1));

            UITweenShow(true, 0);

        });




        // On a first-round revive the screen flickers dark before the championship panel
        // reappears. Otherwise the panel shows at once and both fighters are reset.
        if (view.IsRevieFirst)
        {

            //暗屏
            BlackBoardColorTween(championshipUI.ChampionShipShow);
        }
        else
        {

            championshipUI.ChampionShipShow();

            player.ResetCharactor();
            enemy.ResetCharactor();
        }

    }

    public void StartChampion(int round)
    {
        // Round 1 restarts as a revive when the view has counted any revive. Values other than 1–3
        // do nothing.
        switch (round)
        {
            case 1:
                StartCoroutine(IE_CompetitionStart(view.RevieTimes != 0));
                break;
            case 2:
                StartCoroutine(IE_CompetitionSecondRound());
                break;
            case 3:
                StartCoroutine(IE_CompetitionThirdRound());
                break;
        }
    }

    IEnumerator IE_CompetitionSecondRound()
    {
        yield return 0;

        judegment.NextMatchReset();

        model.curRound = 2;
        enemy.InitiateAIData();

        if (!view.IsReviveSecond)
        {
            // Int ranges exclude the upper bound, so ranking1 is 3 or 4, ranking2 is 5 or 6, and
            // ranking3 is always 7. Subtracting 2 maps them to championShipNames indices 1–2, 3–4
            // and 5, so the round-one opponent at index 0 is never reused. For example, 4, 5 and 7
            // pick names 2, 3 and 5.
            int ranking1 = UnityEngine.Random.Range(3, 5);
            int ranking2 = UnityEngine.Random.Range(5, 7);
            int ranking3 = UnityEngine.Random.Range(7, 8);
            championshipUI.SetSecondRoundInfo(ranking1, ranking2, ranking3);

            championShipSecondNames[0]= championShipNames[ranking1-2];
            championShipSecondNames[1] = championShipNames[ranking2-2];
            championShipSecondNames[2] = championShipNames[ranking3-2];
            view.SetEnemyName(championShipSecondNames[0]);
            // Passes the panel show as callBack and a cloth change as midCall to the view's
            // flicker coroutine.
            BlackBoardColorTween(championshipUI.ChampionShipShow,delegate
            {
                enemy.RandomEnemyCloth();
            });
            
            
            
        }
        else
        {
            // A revive keeps the same opponent and cloth and only replays the flicker and the
            // panel.
            BlackBoardColorTween(championshipUI.ChampionShipShow);
        }

        championshipUI.RegiSterGameStartMethod(delegate()
        {
            StartCoroutine(delayBordeShow(2));

            UITweenShow(true, 0);

        });
    }

    IEnumerator delayBordeShow(int round)
    {
        // Waits 0.5 s, shows this round's board for 2 s, closes it, then starts the match. Only an
        // unrevived first round uses the sliding ready banner.
        yield return new WaitForSeconds(0.5f);

        switch (round)
        {
            case 1:
                view.InitiateCompetition();
                break;
            case 2:
                view.Competition_2();
                break;
            case 3:
                view.Competition_3();
                break;
        }

        yield return new WaitForSeconds(2f);
        view.CloseCompetition();

        if (round == 1 && view.RevieTimes == 0)
        {
            StartCoroutine(StartGame(true));

        }
        else
        {
            StartCoroutine(StartGame());
        }


    }

    IEnumerator IE_CompetitionThirdRound()
    {
        yield return 0;

        judegment.NextMatchReset();
        model.curRound = 3;

        enemy.InitiateAIData();

        if (!view.IsReviveThird)
        {
            // ranking is 3 or 4, giving index 1 or 2 of championShipSecondNames: one of the two
            // second-round candidates not fought in round two.
            int ranking = UnityEngine.Random.Range(3, 5);
            championshipUI.SetThirdRoundInfo(ranking);
            championShipThirdName = championShipSecondNames[ranking - 2];
            view.SetEnemyName(championShipThirdName);
            BlackBoardColorTween(championshipUI.ChampionShipShow , delegate
            {
                enemy.RandomEnemyCloth();
            });
        }
        else
        {
            BlackBoardColorTween(championshipUI.ChampionShipShow);
        }

        championshipUI.RegiSterGameStartMethod(delegate()
        {
            StartCoroutine(delayBordeShow(3));
            UITweenShow(true, 0);

        });
    }

    /// <summary>
    /// res游戏开始 成绩有效
    /// </summary>
    IEnumerator StartGame(bool isReadyMove = false)
    {
        // Converts the screen width into UI units. With activeHeight 640 on a 1280×720 screen,
        // scale ≈ 0.889 and width ≈ 1137.
        float scale = (float)readyTween.transform.root.GetComponent<UIRoot>().activeHeight / (float)Screen.height;
        int width = (int)(scale * Screen.width);

        // Half the width (integer division) plus the banner texture's width places the banner
        // fully off screen. With width 1137 and a 200-wide texture, border is 768 along x.
        Vector3 border = Vector3.right * Mathf.CeilToInt(width / 2 + readyTween.GetComponent<UITexture>().width);


        readyTween.duration = 0.5f;

        // WaitForSeconds uses scaled time, so pausing stretches this whole sequence.
        yield return new WaitForSeconds(1);
        readySpriteBack.SetActiveRecursively(true);

        // Without movement the banner fades in at the centre. With movement it slides in from the
        // left edge over 0.5 s.
        if (!isReadyMove)
        {
            readyAlphaTween.ResetToBeginning();
            readyAlphaTween.PlayForward();

        }

        readyTween.from = -border;
        readyTween.to = Vector3.zero;

        if (isReadyMove)
        {
            readyTween.ResetToBeginning();
            readyTween.PlayForward();
        }
        else
        {
            readyTween.transform.localPosition = Vector3.zero;
        }





        yield return new WaitForSeconds(readyTween.duration);
        MonoSingleton<AudioManager>.Instance.PlaySoundEffect("pulei");
        MonoSingleton<AudioManager>.Instance.PlaySoundEffect("alei",0.9f);
        MonoSingleton<AudioManager>.Instance.StopNoisyBgm();

        // The sliding banner stays 1 s, while the fading one stays only 0.3 s.
        if (isReadyMove)
        {
            yield return new WaitForSeconds(1f);
        }
        else
        {
            yield return new WaitForSeconds(0.3f);

        }






        // The exit slides from the centre to the right edge. The fade variant does not move and
        // simply disappears when deactivated below.
        readyTween.from = Vector3.zero;
        readyTween.to = border;


        if (isReadyMove)
        {
            readyTween.ResetToBeginning();
            readyTween.PlayForward();

        }

        readyTween.duration = 0.3f;

        // Waits 0.3 + 0.5 = 0.8 s so the exit slide can finish before the banner is hidden and the
        // judgment starts the match.
        yield return new WaitForSeconds(readyTween.duration + 0.5f);
        readySpriteBack.SetActiveRecursively(false);

       
        judegment.GameStart();


    }

    public void Win()
    {
        int gold;

        // Non-championship wins show the star count already stored in GameData.ShowStarCount.
        if (GameData.gameMode != GameMode.ChampionShip)
        {
            model.Win(out gold);

            view.Win(gold, GameData.ShowStarCount);
        }
        else
        {
            // The enemy's points from every won round are summed across the championship and, from
            // round three on, turned into stars.
            GameData.EnemyChampionScoreSum += model.EnemyScore;

            if (model.curRound == 3 || model.curRound == 4)
            {
                // Winning the championship in any city below 9 marks level 1 of the next city for
                // its unlock animation, if that level is still locked.
                if (GameData.CurCityID < 9 && PlayerPrefsManager.GetAllLevelState(GameData.CurCityID + 1, 1) == LevelState.Lock)
                {
                    PlayerPrefsManager.SetAllLevelState(LevelState.AnimationShow, GameData.CurCityID + 1, 1);
                    PlayerPrefsManager.willSale_2_Show = true;
                }


                // Fewer enemy points give more stars: a sum of 0–3 gives 3, 4–5 gives 2, and 6 or
                // more gives 1. For example, a sum of 5 gives 2 stars.
                if (GameData.EnemyChampionScoreSum < 4)
                {
                    GameData.ShowStarCount = 3;
                }
                else if (GameData.EnemyChampionScoreSum < 6)
                {
                    GameData.ShowStarCount = 2;
                }
                else
                {
                    GameData.ShowStarCount = 1;
                }

                // Only a better star result is saved, so a replay never lowers the stored record.
                if (GameData.ShowStarCount > PlayerPrefsManager.GetLevelStarCountState(GameData.CurCityID, GameData.Level))
                {
                    PlayerPrefsManager.SetLevelStarCountState(GameData.CurCityID, GameData.Level, GameData.ShowStarCount);
                }
            }


            model.Win(out gold);

            view.ChampionWin(gold, GameData.ShowStarCount, model);
        }


    }

    public void Lose()
    {
        view.Lose();
    }

    private void RegisterEvent()
    {
        // Score changes on the model and timer ticks go straight to the view's labels.
        model.E_ScoreUpdate += view.UpdateScore;
        myTimer.E_TimeChange += view.UpdateTime;
    }

    private void InitiateTime()
    {
        myTimer = MonoSingleton<GameManager>.Instance.myCamera.GetComponent<MyTimer>();
        // AttackOnce and Ranking share one length, and Regular and ChampionShip share another.
        // Other modes leave the timer's length as it was.
        switch (GameData.gameMode)
        {
            case GameMode.AttackOnce:
                myTimer.SetLength(GameData.AttackOnceLength);
                break;
            case GameMode.Ranking:
                myTimer.SetLength(GameData.AttackOnceLength);
                break;
            case GameMode.Time:
                myTimer.SetLength(GameData.TimeLength);
                break;
            case GameMode.Regular:
                myTimer.SetLength(GameData.RegularLength);
                break;
            case GameMode.ChampionShip:
                myTimer.SetLength(GameData.RegularLength);
                break;
        }
    }

    /// <summary>
    /// 通知结束游戏并显示获得的金钱
    /// </summary>
    public void CompetitionFinalWin(int gold, int StarCount)
    {

        // Round 4 marks the championship as finished. Win and FightModel.Win treat it like round 3
        // for gold and stars.
        model.curRound = 4;
        view.FinalWinButtonShow(gold, StarCount);


    }

    #region MVC_Basic

    protected override void UseMVC()
    {
        Singleton<MVC_MainController>.Instance.RegisterController<FightController>(this.gameObject);
        model = Singleton<MVC_MainController>.Instance.RegisterModel<FightModel>();
        view = Singleton<MVC_MainController>.Instance.RegisterView<FightView>(this.gameObject);
    }

    protected override void InitiateName()
    {
        _name = "FightUI";
    }

    #endregion

}
