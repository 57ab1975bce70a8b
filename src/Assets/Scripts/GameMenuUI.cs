/*
 * Runs the main menu screen, where the field cur_Interface lets at most one overlay (settings,
 * ranking, daily login, sale, quit) open at a time. Each opener acts only when cur_Interface is
 * None. It then records its overlay, raises backCollider over the menu and turns off the club
 * buttons. The matching close path (a local method or a child panel's close event) undoes these
 * three steps. Start must call InitiateData, then RegisterAllEvents, then InitiateView, because
 * the later two use the children and components the first one finds. Update closes the open
 * overlay when a tap lands on BackCollider.
 */
using System;
using UnityEngine;

public class GameMenuUI : MonoBehaviour
{
    /// <summary>
    /// Static, so it keeps its value across scene reloads, and the first-entry branch of Start runs
    /// only once per application run.
    /// </summary>
    private static bool isFirstIN = true;
  
    [SerializeField]
    private UITexture playBtnBack;
    [SerializeField]
    private UITexture clubBtnBack;
    [SerializeField]
    private UITexture moreGameBtnBack;
    [SerializeField]
    private UISprite playBtnFoward;
    [SerializeField]
    private UISprite moreGameBtnFoward;
    [SerializeField]
    private UISprite clubBtnFoward;

    #region 排行
    private GameObject rankingButton;
    private RankingUI rankingUI;
    private GameObject reminderObj;
    /// <summary>
    /// Opens the ranking panel only when no other overlay is open. Start calls it with a null
    /// button. The back callback pushed here hides the panel. The state reset lives in
    /// CloseRankingParameterChange, which runs on rankingUI's E_RankingClose event.
    /// </summary>
    private void RankingButtonMethod(GameObject button)
    {
        if (cur_Interface == curInterface.None)
        {
            BackListener.PushBackMethod(() =>
            {
                rankingUI.RankingUIShow(false);
            }
            );

            rankingUI.RankingUIShow(true);
            cur_Interface = curInterface.Ranking;
            // The first open during the Guide stage saves the stage as Done and turns off the
            // reminder badge, so later sessions start in Done.
            if (PlayerPrefsManager.ArenaButtonState == GuideState.Guide)
            {
                PlayerPrefsManager.ArenaButtonState = GuideState.Done;
                SetRankingButtonState(GuideState.Done);
            }

            SetWidgetDepth(true);
          
            clubUI.buttonEnabled = false;
        }
     
    }
    /// <summary>
    /// Undoes what RankingButtonMethod set: clears the overlay state, sends the back collider
    /// behind the menu and turns the club buttons back on.
    /// </summary>
    private void CloseRankingParameterChange()
    {
       
        cur_Interface = curInterface.None;
        SetWidgetDepth(false);
        clubUI.buttonEnabled = true;
    }
    /// <summary>
    /// Lock hides the button and its children. Guide shows them all, including the reminder. Done
    /// shows the button without the reminder. Any other value leaves the button as it is.
    /// </summary>
    private void SetRankingButtonState(GuideState state)
    {
        switch (state)
        {
            case GuideState.Lock:
                rankingButton.SetActiveRecursively(false);
                break;
            case GuideState.Guide:
                rankingButton.SetActiveRecursively(true);
                break;
            case GuideState.Done:
                rankingButton.SetActiveRecursively(true);
                // SetActiveRecursively(true) above also turns the reminder child back on, so it
                // has to be turned off after that call.
                reminderObj.active = false;
                rankingButton.active = true;
                break;
            default:
                break;
        }
    }
    #endregion

    #region 转盘
    private DailyLoginUI dailyLoginUI;

    private GameObject playButton;
    private GameObject clubButton;
    private GameObject moreGameButton;
    private GameObject dailyLoginButton;
    /// <summary>
    /// Opens the daily login panel only when no overlay is open and the network is reachable.
    /// Without a network it shows a toast and cur_Interface stays None. Start calls it with a null
    /// button.
    /// </summary>
    private void DailyLoginEntrance(GameObject button)
    {
        if (cur_Interface == curInterface.None)
        {
            if (Platform.CheckNetworkAccess())
            {
                dailyLoginUI.DailyLoginPanelShow(true);
                cur_Interface = curInterface.DailyLogin;
                SetWidgetDepth(true);
                clubUI.buttonEnabled = false;
            }
            else
            {
                Platform.ToastNetCantUse();
            }
            
        }
    }
    /// <summary>
    /// Needs dailyLoginButton to be set already, so InitiateData assigns that field before calling
    /// here. The close event resets the same three pieces of state that the opener set.
    /// </summary>
    private void DailyLoginSet()
    {
        dailyLoginUI = transform.Find("DailyLoginParent").Find("DailyLogin_Sprite").GetComponent<DailyLoginUI>();
        dailyLoginUI.E_CLosePanel += () =>
        {
            //改动界面性质
            clubUI.buttonEnabled = true;
            cur_Interface = curInterface.None;
            SetWidgetDepth(false);
        };
        UIEventListener.Get(dailyLoginButton, true).onClick += DailyLoginEntrance;
     
    }
    #endregion

    #region Left
    /// <summary>
    /// Turning the buttons on also turns on the reminder child of moreGameButton, so the reminder
    /// is checked again with the same rule InitiateView uses.
    /// </summary>
    private void LeftButtonShow(bool isShow)
    {
        clubButton.SetActiveRecursively(isShow);
        playButton.SetActiveRecursively(isShow);
        moreGameButton.SetActiveRecursively(isShow);
        if (isShow)
        {
            if (!PlayerPrefsManager.IsNewUser && Platform.CheckNetworkAccess() && !PlayerPrefsManager.hasReminderShowed)
                MoreGameReminder.active = true;
            else
                MoreGameReminder.active = false;
        }
    }
    #endregion

    #region 小游戏
    private ClubUI clubUI;
    private bool isClubShow;
    /// <summary>
    /// Gets true from a clubButton click and its argument from clubUI.E_closeButton. Showing the
    /// club hides the left buttons and the player model. isClubShow records this for the settings
    /// open and close code. Does nothing while an overlay is open.
    /// </summary>
    private void ClubControll(bool isShow)
    {
       
        if (cur_Interface==curInterface.None)
        {
            if (isShow)
            {
                LeftButtonShow(false);
                PlayerShow(false);
                clubUI.ClubMenuShow();
                isClubShow = true;
            }
            else
            {
                PlayerShow(true);
                LeftButtonShow(true);
                isClubShow = false;
            }
        }
    }
    #endregion

    #region 开始

    /// <summary>
    /// Picks a scene from the guide flags. NewbieGuide_1 leads to GuideScene. Otherwise
    /// NewbieGuide_2 leads to FightingScene in Regular mode. Otherwise GameMenuScene loads.
    /// </summary>
    private void PlayButtonMethod(GameObject button)
    {
        if (cur_Interface == curInterface.None)
        {
         
            if (PlayerPrefsManager.NewbieGuide_1)
            { 
                Singleton<SceneManager>.Instance.LoadScene(SceneName.GuideScene);
            }
            else if (PlayerPrefsManager.NewbieGuide_2)
            {
                GameData.gameMode = GameMode.Regular;
                Singleton<SceneManager>.Instance.LoadScene(SceneName.FightingScene);
            }
            else
            {
                Singleton<SceneManager>.Instance.LoadScene(SceneName.GameMenuScene);
            }
            // Runs only on the first play ever. It sends the game-start analytics event once and
            // marks the player as no longer new.
            if(!PlayerPrefsManager.Flurry_IsFirstPlay)
            {
                MyFlurry.GameStart();
                PlayerPrefsManager.Flurry_IsFirstPlay = true;
                PlayerPrefsManager.IsNewUser = false;
            }
        }
       
    }
    #endregion

    #region 设置
    private GameObject SettingBackGround;
    private GameObject Setting_Button;
    #region 按钮
    [SerializeField]
    private UISprite musicOnFoward;
    [SerializeField]
    private UISprite musicOffFoward;
    [SerializeField]
    private UISprite pushOnFoward;
    [SerializeField]
    private UISprite pushOffFoward;
    [SerializeField]
    private UISprite musicOnSprite;
    [SerializeField]
    private UISprite musicOffSprite;
    [SerializeField]
    private UISprite pushOnSprite;
    [SerializeField]
    private UISprite pushOffSprite;
   
    /// <summary>
    /// Only the On toggles get change handlers. Their value alone decides both sprite pairs. The
    /// Off toggles are touched only through startsActive.
    /// </summary>
    private UIToggle musicOnToggle;
    private UIToggle musicOffToggle;
    private UIToggle pushOnToggle;
    private UIToggle pushOffToggle;
    #endregion
    /// <summary>
    /// Hides the left buttons and the player model. If the club menu is showing, its close button
    /// is hidden too, so the club cannot be closed from under the settings panel. The back callback
    /// closes the panel with a null button.
    /// </summary>
    private void SettingButtonMethod(GameObject button)
    {
        if (cur_Interface == curInterface.None)
        {
            SettingBackGround.SetActiveRecursively(true);
            cur_Interface = curInterface.Setting;
            LeftButtonShow(false);
            PlayerShow(false);
            if (isClubShow)
            {
                clubCloseButton.active = false;
            }

            BackListener.PushBackMethod(() =>
            {
                SettingCloseMethod(null);
            }
           );
            SetWidgetDepth(true);
            clubUI.buttonEnabled = false;
        }

    }
    /// <summary>
    /// Does nothing unless settings is the open overlay, so a second close request has no effect.
    /// The left buttons and player come back only if the club menu is not open; otherwise the club
    /// close button comes back. A non-null button means the Close button or Update made the call,
    /// and then the back entry pushed on open is removed. The back callback passes null.
    /// </summary>
    private void SettingCloseMethod(GameObject button)
    {
        if (cur_Interface == curInterface.Setting)
        {
            cur_Interface = curInterface.None;
            SettingBackGround.SetActiveRecursively(false);

            if (!isClubShow)
            {
                LeftButtonShow(true);
                PlayerShow(true);
            }
            else
            {
                clubCloseButton.active = true;
            }

            if (button != null)
                BackListener.RemoveTopMethod();

            SetWidgetDepth(false);
            clubUI.buttonEnabled = true;
        }

    }
    /// <summary>
    /// Reads musicOnToggle.value, not the parameter. showVoice only decides whether the click sound
    /// plays. Each branch swaps both sprite pairs and saves openBgm. MakePixelPerfect resizes each
    /// sprite to its new image.
    /// </summary>
    private void MusicValueChange(bool showVoice)
    {
        if (musicOnToggle.value)
        {
            musicOnFoward.spriteName = "ON2";
            musicOffFoward.spriteName = "off1";
            PlayerPrefsManager.openBgm = true;
            musicOnSprite.spriteName = "button_3";
            musicOffSprite.spriteName = "Setting_button";
            musicOnSprite.MakePixelPerfect();
            musicOffSprite.MakePixelPerfect();
        }
        else
        {
            musicOnFoward.spriteName = "ON1";
            musicOffFoward.spriteName = "off2";
            PlayerPrefsManager.openBgm = false;
            musicOnSprite.spriteName = "Setting_button";
            musicOffSprite.spriteName = "button_3";
            musicOnSprite.MakePixelPerfect();
            musicOffSprite.MakePixelPerfect();
        }
        if (showVoice)
            MonoSingleton<AudioManager>.Instance.PlaySoundEffect("ButtonClick");
    }
    private void PushValueChange(bool showVoice)
    {
        if (pushOnToggle.value)
        {
            pushOnFoward.spriteName = "ON2";
            pushOffFoward.spriteName = "off1";
            PlayerPrefsManager.openPush = true;
            pushOnSprite.spriteName = "button_3";
            pushOffSprite.spriteName = "Setting_button";
            pushOnSprite.MakePixelPerfect();
            pushOffSprite.MakePixelPerfect();
            // The platform notification setting changes only when it differs from the toggle.
            if (!Platform.IsNotificationOn())
            {
                Platform.SetNotificationStatus(true);
            }
        }
        else
        {
            pushOnFoward.spriteName = "ON1";
            pushOffFoward.spriteName = "off2";
            PlayerPrefsManager.openPush = false;
            pushOnSprite.spriteName = "Setting_button";
            pushOffSprite.spriteName = "button_3";
            pushOnSprite.MakePixelPerfect();
            pushOffSprite.MakePixelPerfect();
            if (Platform.IsNotificationOn())
            {
                Platform.SetNotificationStatus(false);
            }
        }
        if (showVoice)
            MonoSingleton<AudioManager>.Instance.PlaySoundEffect("ButtonClick");
    }
    /// <summary>
    /// Loads the saved music and push settings into the On toggles and sets startsActive on both
    /// toggles of each pair. It then applies the visuals with the click sound off.
    /// </summary>
    private void InitiateToggle()
    {
        musicOnToggle.value = PlayerPrefsManager.openBgm;
        if (musicOnToggle.value)
        {
            musicOnToggle.startsActive = true;
            musicOffToggle.startsActive = false;
        }
        else
        {
            musicOnToggle.startsActive = false;
            musicOffToggle.startsActive = true;
        }
        MusicValueChange(false);
        pushOnToggle.value = PlayerPrefsManager.openPush;
        if (pushOnToggle.value)
        {
            pushOnToggle.startsActive = true;
            pushOffToggle.startsActive = false;
        }
        else
        {
            pushOnToggle.startsActive = false;
            pushOffToggle.startsActive = true;
        }
        PushValueChange(false);
    }

    #endregion

    #region 优惠券
    private GameObject saleButton;
    private SaleUI saleUI;
    /// <summary>
    /// Hides the sale button only when suits 2 and 3 are both owned. Otherwise the button stays as
    /// the scene set it. InitiateView later checks its active flag to lay out the buttons.
    /// </summary>
    private void SetSaleButtonState()
    {
        if (PlayerPrefsManager.GetHaveSuit(2) && PlayerPrefsManager.GetHaveSuit(3))
        {
            saleButton.SetActiveRecursively(false);
        }
    }
    /// <summary>
    /// No back entry is pushed here. The state reset runs from saleUI.E_CloseSalePanel, which
    /// InitiateData subscribes to.
    /// </summary>
    private void SaleButtonMethod(GameObject button)
    {
        if (cur_Interface==curInterface.None)
        {
            saleUI.SalePanelShow();
            cur_Interface = curInterface.Sale;
            SetWidgetDepth(true);
            clubUI.buttonEnabled = false;
        }
    }
    #endregion

    #region 退出
    private GameObject QuitObj;

    [SerializeField]
    private Transform quitUpper;
    [SerializeField]
    private Transform quitDown;

    private TweenPosition upperTween;
    private TweenPosition downTween;
    /// <summary>
    /// Awake registers this as the base back action. Both tweens are rewound and disabled so the
    /// panel does not move until CloseAdsCallback plays them.
    /// </summary>
    private void QuitShow()
    {
        downTween.ResetToBeginning();
        upperTween.ResetToBeginning();
        downTween.enabled = false;
        upperTween.enabled = false;
        cur_Interface = curInterface.Quit;
        QuitObj.SetActiveRecursively(true);
        // With a network and a ready ad, the ad is shown, the upper part goes to y=170 and the
        // lower part to y=0. Otherwise the upper part sits at y=70 and the lower part at y=170.
        // The back callback closes with a null button.
        if (Platform.CheckNetworkAccess() && Platform.IsFullScreenSmallReady())
        {
            Platform.ShowFullScreenExitSmall();
            quitUpper.localPosition = Vector3.up * 170;
            quitDown.localPosition = Vector3.zero;
            Platform.onFullSCreenExitClosed = CloseAdsCallback;
            
        }
        else
        {
            quitUpper.localPosition = Vector3.up * 70;
            quitDown.localPosition = Vector3.up * 170;
        }

        BackListener.PushBackMethod(() =>
        {
            QuitNo(null);
        }
           );
    }


    /// <summary>
    /// Runs when the full-screen exit ad closes. It replays both slide tweens from the start. It
    /// then clears the callback so it runs only once per QuitShow.
    /// </summary>
    private void CloseAdsCallback()
    {
        TweenPosition tween1 = quitUpper.GetComponent<TweenPosition>();
        tween1.ResetToBeginning();
        tween1.PlayForward();
        TweenPosition tween2 = quitDown.GetComponent<TweenPosition>();
        tween2.ResetToBeginning();
        tween2.PlayForward();

        Platform.onFullSCreenExitClosed = null;
    }
    /// <summary>
    /// Also hides the exit ad if it is still on screen. Only the No button passes a non-null
    /// button, and in that case the back entry pushed by QuitShow is removed.
    /// </summary>
    private void QuitNo(GameObject button)
    {
        cur_Interface = curInterface.None;
        QuitObj.SetActiveRecursively(false);
        if (Platform.IsFullScreenSmallShowing())
        {
            Platform.HideFullScreenSmall();
        }
        if (button != null)
            BackListener.RemoveTopMethod();
    }
    #endregion

    #region 背板
    [SerializeField]
    private Transform playerModel;
    [SerializeField]
    private Camera _UICamera;
    /// <summary>
    /// Captured in InitiateData. PlayerShow(true) puts the player model back here.
    /// </summary>
    private Vector3 orignPos;

    [SerializeField]
    private GameObject clubCloseButton;

    /// <summary>
    /// SetWidgetDepth raises it above the menu or sends it behind the menu. Update recognises taps
    /// on it by its object name.
    /// </summary>
    private UIWidget backCollider;
    #endregion


    /// <summary>
    /// Runs before Start, so the quit panel is the back action from the moment the scene starts.
    /// </summary>
    private void Awake()
    {
        BackListener.ChangeBaseBack(QuitShow);
    }
   
    private GameObject MoreGameReminder;
    /// <summary>
    /// The order matters: InitiateData finds the children and components, RegisterAllEvents wires
    /// them, and InitiateView lays them out.
    /// </summary>
    private void Start()
    {
        InitiateData();
        RegisterAllEvents();
        InitiateView();
        MonoSingleton<AudioManager>.Instance.SetBgm("BGM_Menu");

        // First entry in this run: hide the loading screen, show the full-screen ad and, for a
        // returning user, open daily login unless GetBonusCount returns -1.
        if (isFirstIN)
        {
            isFirstIN = false;
            Platform.HideFakeLoading();
            Platform.ShowFullScreenSmall();
            if (!PlayerPrefsManager.IsNewUser)
            {
              
                if (Platform.GetBonusCount() != -1)
                {
                    DailyLoginEntrance(null);
                }
            }
        }
        else
        {
            // On later entries, the sale popup logic runs while the first sale has not yet been
            // shown, or when the target scene is MainMenuScene. Otherwise the arena flag may open
            // the ranking panel.
            if (!PlayerPrefsManager.hasSaleFirstShow || Singleton<SceneManager>.Instance.targetName == SceneName.MainMenuScene)
            {
                bool hasFirstSaleShow = false;
                bool has2SaleShow = false;
                // Example: isPowerfulGuide is false, the level-5 flag is false and the guide sale
                // has not been shown. Only the third check fires, and it sets hasSaleFirstShow. If
                // isPowerfulGuide is true instead, the first check sets hasSaleFirstGuideShow, so
                // the third check is then skipped.
                if (!PlayerPrefsManager.GetHaveSuit(2))
                {
                    if (isPowerfulGuide && !PlayerPrefsManager.hasSaleFirstGuideShow)
                    {
                        hasFirstSaleShow = true;
                        PlayerPrefsManager.hasSaleFirstGuideShow = true;
                    }

                    if (PlayerPrefsManager.willSalePassLevel_5_Show)
                    {
                        hasFirstSaleShow = true;
                        PlayerPrefsManager.willSalePassLevel_5_Show = false;
                    }

                    if (!PlayerPrefsManager.hasSaleFirstGuideShow)
                    {
                        hasFirstSaleShow = true;
                        PlayerPrefsManager.hasSaleFirstShow = true;
                    }
                }
                if (!PlayerPrefsManager.GetHaveSuit(3) && PlayerPrefsManager.willSale_2_Show)
                {
                    has2SaleShow = true;
                    PlayerPrefsManager.willSale_2_Show = false;
                }
                // The second sale wins over the first, so at most one popup opens per entry.
                if(has2SaleShow)
                {
                    saleUI.Sale_2_Pop();

                    cur_Interface = curInterface.Sale;
                }
                else if(hasFirstSaleShow)
                {          
                    saleUI.Sale_1_Pop();
                    cur_Interface = curInterface.Sale;
                }
            }
            else if (GameData.isShowArena)
            {
                RankingButtonMethod(null);
            }
        }
    }
   
    /// <summary>
    /// On any mouse-down, a tap on BackCollider closes the open settings, daily login or ranking
    /// overlay. Settings gets this object as its button, so its back entry is removed. For ranking
    /// the back entry is removed directly before the panel is hidden.
    /// </summary>
    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (cur_Interface==curInterface.Setting)
            {
                if (UICamera.hoveredObject != null && UICamera.hoveredObject.name.Equals("BackCollider"))
                {

                    SettingCloseMethod(gameObject);
                }
            }
            else if (cur_Interface==curInterface.DailyLogin)
            {
                if (UICamera.hoveredObject != null && UICamera.hoveredObject.name.Equals("BackCollider"))
                {
                    dailyLoginUI.DailyLoginClose(gameObject);
                }
            }
            else if (cur_Interface==curInterface.Ranking)
            {
                if (UICamera.hoveredObject != null && UICamera.hoveredObject.name.Equals("BackCollider"))
                {
                    BackListener.RemoveTopMethod();
                    rankingUI.RankingUIShow(false);
                }
            }
            
        }
       
      
    }


    #region 回归大厅
    /// <summary>
    /// NGUI draws higher-depth widgets on top. At 100 the collider covers the menu, catches taps
    /// outside the overlay and blocks the buttons beneath. At -100 it sits behind the menu.
    /// </summary>
    private void SetWidgetDepth(bool isCovered)
    {
        if (isCovered)
        {
            backCollider.depth = 100;
        }
        else
        {
            backCollider.depth = -100;
        }
    }
    /// <summary>
    /// Hiding parks the model 5000 units along x instead of deactivating it. Showing puts it back
    /// at orignPos.
    /// </summary>
    private void PlayerShow(bool isShow)
    {
        if (isShow)
        {
            playerModel.localPosition = orignPos;
        }
        else
        {
            playerModel.localPosition = Vector3.right * 5000;
        }
    }
    #endregion

    /// <summary>
    /// Every lookup goes by child name, so renaming a child in the scene breaks this method. It
    /// also subscribes to the close events of the ranking, club and sale panels.
    /// </summary>
    private void InitiateData()
    {
        //Setting
        SettingBackGround = transform.Find("SettingParent").Find("SettingBackGround_Sprite").gameObject;
        Transform setting = SettingBackGround.transform.Find("Setting_Parent");

        musicOnToggle = setting.Find("Music_Choice_Parent").Find("Music_Yes_Toggle").GetComponent<UIToggle>();
        musicOffToggle = setting.Find("Music_Choice_Parent").Find("Music_No_Toggle").GetComponent<UIToggle>();
        pushOnToggle = setting.Find("Push_Choice_Parent").Find("Push_Yes_Toggle").GetComponent<UIToggle>();
        pushOffToggle = setting.Find("Push_Choice_Parent").Find("Push_No_Toggle").GetComponent<UIToggle>();

        rankingButton = transform.Find("Ranking_Button").gameObject;
        rankingUI = transform.Find("Ranking_Parent").GetComponent<RankingUI>();
        rankingUI.E_RankingClose += () =>
        {
            CloseRankingParameterChange();
        };
        reminderObj = rankingButton.transform.Find("Reminder_Sprite").gameObject ;
        //Setting_Button
        Setting_Button = transform.Find("Setting_Button").gameObject;
        //MiniGame
        clubButton = transform.Find("Club_Button").gameObject;
        playButton = transform.Find("Play_Button").gameObject;
        moreGameButton = transform.Find("MoreGame_Button").gameObject;
        dailyLoginButton = transform.Find("DailyLogin_Button").gameObject;
        
        //Reward
        DailyLoginSet();

        //小游戏
        clubUI = transform.Find("MiniGame_Parent").GetComponent<ClubUI>();
        // The bool from the club's close event passes straight through as ClubControll's isShow.
        clubUI.E_closeButton += (act) =>
        {
            ClubControll(act);
        };


        //背板
        orignPos = playerModel.localPosition;
        

        //Sale
        saleButton = transform.Find("Sale_Button").gameObject;
        saleUI = transform.Find("Sale_Panel").GetComponent<SaleUI>();
        saleUI.E_CloseSalePanel += () =>
        {
            cur_Interface = curInterface.None;
            SetWidgetDepth(false);
            clubUI.buttonEnabled = true;
        };

        //QUIT
        QuitObj= transform.Find("Exit_Panel").gameObject;

        //Texture
        mainButton = ResourcesManager.LoadTexture("button");
        mainButton2 = ResourcesManager.LoadTexture("button2");

        //back
        backCollider = transform.Find("BackCollider").GetComponent<UIWidget>();

        MoreGameReminder = moreGameButton.transform.Find("Reminder_Sprite").gameObject;

        downTween = quitDown.GetComponent<TweenPosition>();
        upperTween = quitUpper.GetComponent<TweenPosition>();
    }

    private Texture mainButton;
    private Texture mainButton2;

    /// <summary>
    /// Play's onClick is assigned with =, so it replaces any earlier handler. The other buttons add
    /// with +=. The press handlers change visuals only while no overlay is open.
    /// </summary>
    private void RegisterAllEvents()
    {
        //Play
        UIEventListener.Get(playButton, true).onClick = PlayButtonMethod;
        UIEventListener.Get(playButton, true).onPress += (button, isPressed) =>
        {
            if(cur_Interface==curInterface.None)
            {
                if (isPressed)
                {
                    playBtnBack.mainTexture = mainButton2;
                    playBtnFoward.spriteName = "button_play2";
                }
                else
                {
                    playBtnBack.mainTexture = mainButton;
                    playBtnFoward.spriteName = "button_play";
                }
            }

        };

        //设置
        UIEventListener.Get(Setting_Button, true).onClick += SettingButtonMethod;
        UIEventListener.Get(SettingBackGround.transform.Find("Close_Button").gameObject, true).onClick += SettingCloseMethod;
        //更多游戏
        UIEventListener.Get(moreGameButton, true).onClick += MoreGameButtonMethod;
        UIEventListener.Get(moreGameButton, true).onPress+=(button,isPressed)=>
        {
             if(cur_Interface==curInterface.None)
            {
                if(isPressed)
                {
                    moreGameBtnBack.mainTexture = mainButton2;
                    moreGameBtnFoward.spriteName = "button_more game2";
                }
                else
                {
                    moreGameBtnBack.mainTexture = mainButton;
                    moreGameBtnFoward.spriteName = "button_more game";
                }
            }

        };
      

        musicOnToggle.onChange.Add(new EventDelegate(() =>
        {
            MusicValueChange(true);
        }));
        pushOnToggle.onChange.Add(new EventDelegate(() =>
        {
            PushValueChange(true);
        }));

        // Finds the same Ranking_Button object that InitiateData stored in rankingButton.
        UIEventListener.Get(transform.Find("Ranking_Button").gameObject, true).onClick += RankingButtonMethod;

        UIEventListener.Get(clubButton, true).onClick += (button) =>
        {
            ClubControll(true);
        };
        UIEventListener.Get(clubButton,true).onPress+=(button,isPressed)=>
        {
             if(cur_Interface==curInterface.None)
            {
                if(isPressed)
                {
                    clubBtnBack.mainTexture = mainButton2;
                    clubBtnFoward.spriteName = "MINI-GAME2";
                }
                else
                {
                    clubBtnBack.mainTexture = mainButton;
                    clubBtnFoward.spriteName = "MINI-GAME";
                }
            }

        };

        //sale
        UIEventListener.Get(saleButton, true).onClick += SaleButtonMethod;
        //退出游戏
        UIEventListener.Get(quitDown.Find("MoreGame_Button").gameObject, true).onClick += QuitMoreGameButtonMethod;
        // The exit panel's Yes button quits the application directly.
        UIEventListener.Get(quitDown.Find("Yes_Button").gameObject,true).onClick+=(button)=>{ Application.Quit(); };
        UIEventListener.Get(quitDown.Find("No_Button").gameObject,true).onClick+= QuitNo;
    }
    /// <summary>
    /// After applying saved states, the visible buttons are packed into the slots where daily
    /// login, sale and ranking started. Example: a new user has daily login hidden, so sale moves
    /// to daily's slot and ranking moves to sale's slot.
    /// </summary>
    public void InitiateView()
    {
        InitiateToggle();
        SetRankingButtonState(PlayerPrefsManager.ArenaButtonState);
        SetSaleButtonState();
        if (PlayerPrefsManager.IsNewUser)
        {
            dailyLoginButton.SetActiveRecursively(false);
        }

        Vector3[] buttonTargetPos = new Vector3[] {dailyLoginButton.transform.localPosition,saleButton.transform.localPosition,transform.Find("Ranking_Button").localPosition };
        int i = 0;

        if (dailyLoginButton.active)
        {
            dailyLoginButton.transform.localPosition = buttonTargetPos[i];
            i++;
        }
        if (saleButton.active)
        {
            saleButton.transform.localPosition = buttonTargetPos[i];
            i++;
        }
        if (rankingButton.active)
        {
            rankingButton.transform.localPosition = buttonTargetPos[i];
        }
        // The reminder shows only for a returning user with a network who has not yet opened more
        // games.
        if (!PlayerPrefsManager.IsNewUser && Platform.CheckNetworkAccess() && !PlayerPrefsManager.hasReminderShowed)
            MoreGameReminder.active = true;
        else
            MoreGameReminder.active = false;
    }


    #region 其他
    /// <summary>
    /// Used by the exit panel's more-games button and not gated by cur_Interface.
    /// </summary>
    private void QuitMoreGameButtonMethod(GameObject button)
    {
        if(Platform.CheckNetworkAccess())
        {
            Platform.ShowMoreGames();
        }
        else
        {
            Platform.ToastNetCantUse();
        }
    }
    /// <summary>
    /// Opening more games saves the reminder as seen and hides the badge, so it stays hidden on
    /// later visits.
    /// </summary>
    private void MoreGameButtonMethod(GameObject button)
    {
        if(cur_Interface==curInterface.None)
        {
            
            if (Platform.CheckNetworkAccess())
            {
                Platform.ShowMoreGames();
               
                PlayerPrefsManager.hasReminderShowed = true;
                if (MoreGameReminder.active == true)
                {
                    PlayerPrefsManager.hasReminderShowed = true;
                    MoreGameReminder.active = false;
                }
            }
            else
            {
                Platform.ToastNetCantUse();
            }
        }
        
    }
    #endregion

    /// <summary>
    /// Which overlay is open. Every opener requires None.
    /// </summary>
    private enum curInterface
    {
        None=0,
        Setting,
        Ranking,
        DailyLogin,
        Sale,
        Quit
    }
    private curInterface cur_Interface = curInterface.None;

    /// <summary>
    /// Public and static, so other code can set it before this scene loads. Start reads it to
    /// decide on the first sale popup.
    /// </summary>
    public static bool isPowerfulGuide = false;

}
