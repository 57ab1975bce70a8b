/*
 * Runs the HUD of the bubble mini game. Start finds the widgets, creates the pause and result
 * panels, and wires the buttons; presses are forwarded as events only while the game is not
 * paused. Pausing goes through the PauseController, whose events set Time.timeScale to 0 or 1 and
 * update the paused flag. Score, money and remaining faults are pushed in from outside. The Good,
 * Critical and Miss signs show one at a time for half a second.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 打泡泡小游戏的UI(与HitBubblesManager在同一UI Root上)：移动攻击按钮、分数金钱错误次数、Good/Critical/Miss字样、暂停和结算界面
/// </summary>
public class HitBubblesUIController : MonoBehaviour
{
    #region 事件
    public event Void_BoolHandler E_MoveBack;
    public event Void_BoolHandler E_MoveFoward;
    public event Void_BoolHandler E_Attack;
    /// <summary>
    /// 点击背景提前结束游戏
    /// </summary>
    public event Void_NoneHandler E_GameFinishEarlier;
    #endregion

    public GameFinishUI gameFinishUI;
    /// <summary>
    /// This is set from outside; once it is true, pause and the background early-finish click are
    /// ignored.
    /// </summary>
    public bool isGameFinish = false;

    private Transform gameUI;
    private GameObject backButton;
    private GameObject fowardButton;
    private GameObject attackButton;
    private GameObject backGroundBtnObj;

    private UILabel scoreLabel;
    private UILabel faultTimesLabel;
    private UILabel moneyValueLabel;

    private GameObject goodObj;
    private GameObject criticalObj;
    private GameObject missObj;
    /// <summary>
    /// Good/Critical/Miss 显示时间
    /// </summary>
    private float signRemainingTime = 0.5f;

    private PauseController pauseController;
    private bool isGamePause;

    private void Start()
    {
        // RegisterAllOfBtns uses the gameUI and button references that InitiateData finds, so this
        // order must stay.
        InitiateData();
        RegisterAllOfBtns();
        GameFinishUISet();

        //倒计时结束前按钮不可用
        SetControllButtons(false);
        // Hides all three signs, since SetSign(null) matches none of them.
        SetSign(null);

        // The base back action opens the pause panel, which then pushes its own back action to
        // resume.
        BackListener.ChangeBaseBack(() =>
        {
            PauseMethod(null);
        });
    }

    #region 游戏流程
    /// <summary>
    /// 倒计时结束，按钮可用
    /// </summary>
    public void GameStart()
    {
        SetControllButtons(true);
    }

    /// <summary>
    /// 游戏结束，按钮不可用
    /// </summary>
    public void ControllButtonDisabled()
    {
        SetControllButtons(false);
    }

    /// <summary>
    /// 刷新结算界面的金钱，并关闭游戏UI
    /// </summary>
    public void GameFinish(int moneyCount)
    {
        gameFinishUI.MiniChangeFinishCount(moneyCount);

        // The alpha tween fades the game UI out, and its finish callback then deactivates it, so
        // the controls disappear only after the fade.
        TweenAlpha ta = gameUI.GetComponent<TweenAlpha>();
        ta.onFinished.Add(new EventDelegate(() =>
        {
            gameUI.gameObject.SetActiveRecursively(false);
        }));
        ta.PlayForward();
    }
    #endregion

    #region 分数及字样
    public void UpdateScore(int scoreValue)
    {
        scoreLabel.text = scoreValue.ToString();
    }

    public void UpdateMoneyLabel(int moneyCount)
    {
        moneyValueLabel.text = moneyCount.ToString();
    }

    /// <summary>
    /// 剩余的错误次数
    /// </summary>
    public void UpdateFaultTimes(int faultTimes)
    {
        faultTimesLabel.text = faultTimes.ToString();
    }

    public void GoodShow()
    {
        ShowSign(goodObj);
    }

    public void CriticalShow()
    {
        ShowSign(criticalObj);
    }

    public void MissShow()
    {
        ShowSign(missObj);
    }

    /// <summary>
    /// 字样淡入淡出，新的字样顶替旧的
    /// </summary>
    private void ShowSign(GameObject sign)
    {
        // Stopping the coroutine by name cancels a pending hide, so a new sign gets its full half
        // second instead of being cut short by the previous one.
        StopCoroutine("IE_SignShow");
        StartCoroutine("IE_SignShow", sign);
    }

    IEnumerator IE_SignShow(GameObject sign)
    {
        SetSign(sign);
        yield return new WaitForSeconds(signRemainingTime);
        SetSign(null);
    }

    private void SetSign(GameObject sign)
    {
        // Each sign is active only if it is the one passed in; for example, passing missObj hides
        // Good and Critical.
        goodObj.SetActiveRecursively(goodObj == sign);
        criticalObj.SetActiveRecursively(criticalObj == sign);
        missObj.SetActiveRecursively(missObj == sign);
    }
    #endregion

    #region 回调方法
    void MoveBackMethod(GameObject button, bool isPressed)
    {
        // Presses during pause are dropped, including the release, so a button held and released
        // while paused sends no false.
        if (!isGamePause)
            E_MoveBack(isPressed);
    }

    void MoveFowardMethod(GameObject button, bool isPressed)
    {
        if (!isGamePause)
            E_MoveFoward(isPressed);
    }

    void AttackMethod(GameObject button, bool isPressed)
    {
        if (!isGamePause)
            E_Attack(isPressed);
    }

    //点击背景提前结束
    void FinishEarlierMethod(GameObject button)
    {
        if (!isGamePause && !isGameFinish)
            E_GameFinishEarlier();
    }

    //按钮变灰不可用
    void SetControllButtons(bool isEnabled)
    {
        // Disabling the colliders stops NGUI from sending presses to these buttons.
        backButton.collider.enabled = isEnabled;
        fowardButton.collider.enabled = isEnabled;
        attackButton.collider.enabled = isEnabled;
    }
    #endregion

    #region 游戏暂停系统
    void PauseMethod(GameObject button)
    {
        if (!isGameFinish)
            pauseController.PauseMethod(button);
    }

    void GamePauseSet(bool isPause)
    {
        // A time scale of 0 also freezes coroutines waiting on WaitForSeconds, such as the sign
        // timer.
        Time.timeScale = isPause ? 0 : 1;
        isGamePause = isPause;
    }

    void InitiatePauseController()
    {
        // The pause panel is parented to this UI root with depth 3 so it sits over the game UI.
        pauseController = PauseController.GetPauseObj(transform, 3);
        pauseController.E_Pause += () => GamePauseSet(true);
        pauseController.E_Continue += () => GamePauseSet(false);
    }
    #endregion

    #region 初始化操作
    void InitiateData()
    {
        gameUI = transform.Find("GameUI");
        backButton = gameUI.Find("Back_Button").gameObject;
        fowardButton = gameUI.Find("Foward_Button").gameObject;
        attackButton = gameUI.Find("Attack_Button").gameObject;
        backGroundBtnObj = gameUI.Find("BackGround_Button").gameObject;

        scoreLabel = gameUI.Find("Score_Sprite").Find("Label").GetComponent<UILabel>();
        faultTimesLabel = gameUI.Find("Fault_Sprite").Find("Label").GetComponent<UILabel>();
        moneyValueLabel = backGroundBtnObj.transform.Find("Money_Sprite").Find("MoneyValue_Label").GetComponent<UILabel>();
        scoreLabel.text = "0";
        // The fault label starts at 3 before any value is pushed in.
        faultTimesLabel.text = "3";
        moneyValueLabel.text = "0";

        goodObj = gameUI.Find("Good_Sprite").gameObject;
        criticalObj = gameUI.Find("Critical_Sprite").gameObject;
        missObj = gameUI.Find("Miss_Sprite").gameObject;

        InitiatePauseController();
    }

    void RegisterAllOfBtns()
    {
        UIEventListener.Get(gameUI.Find("Pause_Button").gameObject).onClick += PauseMethod;

        UIEventListener.Get(backButton).onPress += MoveBackMethod;
        UIEventListener.Get(fowardButton).onPress += MoveFowardMethod;
        UIEventListener.Get(attackButton).onPress += AttackMethod;

        UIEventListener.Get(backGroundBtnObj).onClick += FinishEarlierMethod;
    }

    void GameFinishUISet()
    {
        gameFinishUI = GameFinishUI.GetFinishUI(transform);

        gameFinishUI.E_RetryEvent += () =>
        {
            // Retry reloads the bubble game scene from scratch.
            Singleton<SceneManager>.Instance.LoadScene(SceneName.HitBubblesGame);
        };
    }
    #endregion
}
