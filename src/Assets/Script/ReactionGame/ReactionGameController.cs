/*
 * Runs the reaction mini-game: an attack or defence icon appears at the right of the game UI and
 * slides left, and the player must press the matching button before it has been shown for
 * iconRemainingTime seconds. Update drives generation, timeout, movement and speed-up every frame,
 * all gated on isGameStart (set when the countdown ends) and isGameFinish (set by GameFinish).
 * Correct presses add to crushCount, which feeds both score and gold. Wrong presses and timeouts
 * lower FaultTimes, and reaching zero ends the game.
 */
using UnityEngine;
using System.Collections;

public class ReactionGameController : MonoBehaviour {
	
    [SerializeField]
    GameObject UIRoot;
	public ReactionController UIController;
    private ReactionView uiView;
	
	#region event
	/// <summary>
	/// 更新错误次数，启动胜利判断,结束游戏
	/// </summary>
	private Void_IntHandler E_UpdateFaultTimes;
	/// <summary>
	/// 更新错误次数，启动胜利判断,结束游戏
	/// </summary>
	public int FaultTimes {
		get { return faultTimes; }
		// Any value below 1 is clamped to 0 and ends the game, so FaultTimes-- from 1 finishes it;
		// the view is told the new count before the field changes. InitiateData subscribes the
		// view to E_UpdateFaultTimes, so this must not run before Start.
		set {
			if (value < 1) {
				E_UpdateFaultTimes (0);
				faultTimes = 0;
				GameFinish ();	
			}
			else {
				E_UpdateFaultTimes (value);
				faultTimes = value;	
			}	
		}
	}
	/// <summary>
	/// 错误次数判断依据
	/// </summary>
    private int faultTimes = GameData.ReactionFaultTimes;
	#endregion
	
	#region miniGAME绑定变量
    /// <summary>
    /// 小游戏计时
    /// </summary>
    public bool isGameFinish;
    private bool isGameStart;
    /// <summary>
    /// 小游戏时间
    /// </summary>
    public float iconRemainingTime;
    private float curShowTime;
    /// <summary>
    /// icon消失时间
    /// </summary>
    private float IconBreakShowTime = 1;
    /// <summary>
    /// Time spent with no icon on screen; it is reset when an icon is generated.
    /// </summary>
    private float curGenerateTime;
    /// <summary>
    /// icon生成时间
    /// </summary>
    private float IconGenerateDeltaTime = 0.05f;
	#endregion
	
	#region 参数调整
    /// <summary>
    /// 反应游戏PE时间
    /// </summary>
    public float ReactionEasyFadeTime = 2;
    /// <summary>
    /// 反应游戏PN时间
    /// </summary>
    public float ReactionNormalFadeTime = 1.5f;
    /// <summary>
    /// 反应游戏PH时间
    /// </summary>
    public float ReactionHardFadeTime = 1;
	/// <summary>
    /// 反应游戏EE时间
    /// </summary>
    public float ReactionEasyFadeLimitTime = 1.3f;
    /// <summary>
    /// 反应游戏EN时间
    /// </summary>
    public float ReactionNormalFadeLimitTime = 1;
    /// <summary>
    /// 反应游戏EH时间
    /// </summary>
    public float ReactionHardFadeLimitTime = 0.7f;
	#endregion
    CameraController myCamera;
	Transform playerTrans;
    [SerializeField]
	Transform pointParent;
	ReactionAnimator reactionAnimator;
	
	/// <summary>
	/// Icons start at x 300, and the speed is set so they would cover the 200 units to x 100 in
	/// exactly iconRemainingTime, e.g. 200 / 2 = 100 units per second.
	/// </summary>
	private Vector3 rightBorder = Vector3.right * 300;
    private Vector3 leftBorder = Vector3.right * 100;
    private float speedLowerLimit;
    private float speedUpperLimit;
	
	
	public int easyGold;
	public int normalGold;
	public int hardGold;
	
	public bool haveIconNow = false;
	Transform iconTrans;
	float iconMoveSpeed;
	
	public bool isAttackIcon = false;
	public int crushCount = 0;
    /// <summary>
    /// Gold per crush point for the chosen mode; the gold shown is crushCount times this.
    /// </summary>
    int multipleValue;

    /// <summary>
    /// A correct press scores 3 instead of 1 when Random.value falls below this, which is about one
    /// press in five.
    /// </summary>
    float criticalProbality = 0.2f;

    [SerializeField]
    GameObject reminderObj;
    bool isGuideShow = false;

    float accelarateTimer = 0;

    bool isWin;

    /// <summary>
    /// Rows 1 to 11 of the reaction table overwrite the inspector defaults, and the gold rows are
    /// truncated to int.
    /// </summary>
    void SetCSVData()
    {         
        var CSV_ReactionGameDic = CSVManager.Instance.CSV_ReactionGameDic;
        ReactionEasyFadeTime = CSV_ReactionGameDic[1].Parameter1;
        ReactionNormalFadeTime = CSV_ReactionGameDic[2].Parameter1;
        ReactionHardFadeTime = CSV_ReactionGameDic[3].Parameter1;
        IconBreakShowTime = CSV_ReactionGameDic[4].Parameter1;
        IconGenerateDeltaTime = CSV_ReactionGameDic[5].Parameter1;
        easyGold = (int)CSV_ReactionGameDic[6].Parameter1;
        normalGold = (int)CSV_ReactionGameDic[7].Parameter1;
        hardGold = (int)CSV_ReactionGameDic[8].Parameter1;
        ReactionEasyFadeLimitTime = CSV_ReactionGameDic[9].Parameter1;
        ReactionNormalFadeLimitTime = CSV_ReactionGameDic[10].Parameter1;
        ReactionHardFadeLimitTime = CSV_ReactionGameDic[11].Parameter1;
    }

    void Start() {
        InitiateData();
        // The guide is shown only once: the prefs flag is cleared at once, and Update starts the
        // countdown on the first click.
        if (PlayerPrefsManager.isFirstInReactionGame) {
            reminderObj.SetActiveRecursively(true);
            reminderObj.GetComponent<TweenAlpha>().PlayForward();
            isGuideShow = true;
            PlayerPrefsManager.isFirstInReactionGame = false;
        }
        else {
            Invoke("GameStartSet", 0.5f);
        }
        InitiatePlayer();
        RegisterButtonEvent();
        SetCamaraController(playerTrans);
    }
    void Update() {
        IconGenerate();
        IconMissShow();
        IconMove();
        IconVelcityControll();
        if (isGuideShow && Input.GetMouseButtonDown(0)) {
            reminderObj.SetActiveRecursively(false);
            Invoke("GameStartSet", 0.2f);
            isGuideShow = false;
        }
    }

    // 每5秒加快速度
    void IconVelcityControll() {
        // Every 5 seconds of play, the allowed show time drops by a sixth of the gap between the
        // mode's start and limit values, rounded to hundredths, and the speed is recomputed. With
        // 2 and 1.3 the step is 0.12, giving 2, 1.88, 1.76 … 1.28, after which the guard stops
        // further steps.
        if (isGameStart && !isGameFinish && iconRemainingTime > speedUpperLimit) {
            if (accelarateTimer < 5) {
                accelarateTimer += Time.deltaTime;
            }
            else {
                accelarateTimer = 0;
                iconRemainingTime -= (float)System.Math.Round((speedLowerLimit - speedUpperLimit) / 6, 2);
                iconMoveSpeed = (rightBorder.x - leftBorder.x) / iconRemainingTime;
            }
        }
    }


#region icon动作逻辑
	void IconMove(){
	    if(isGameStart && !isGameFinish && haveIconNow){
	        iconTrans.localPosition += Vector3.left * iconMoveSpeed * Time.deltaTime;	
	    }
	}
	
    void IconMissShow() {
	    if(isGameStart && !isGameFinish && haveIconNow){
	        // Once the icon has been up longer than iconRemainingTime it counts as missed: it is
	        // broken with the sprite of its own kind and a fault is taken.
	        if((curShowTime > iconRemainingTime)){
	            if(isAttackIcon)
	                IconVanish(0);
	            else
	                IconVanish(1);
                FaultTimes--;
	        }
	        else{
	            curShowTime += Time.deltaTime;
	        }
	    }
    }
#endregion
	
#region 游戏模式控制
	void RegisterButtonEvent(){
		this.UIController.E_AttackButton += () => {
			// The nested if/else is the whole body of this guard, so presses with no icon, before
			// the countdown or after the end do nothing.
			if (!isGameFinish && isGameStart && haveIconNow) 
                if(isAttackIcon){
			        reactionAnimator.ChangeAttackState();
					if(Random.value < criticalProbality){
			            crushCount +=3;
                        uiView.CriticalShow();
                    }
                    else{
                        crushCount ++;
                        uiView.GoodSpriteShow();
                    }
			        uiView.UpdateScore(crushCount);
			        UIController.UpdateMoneyLabel(crushCount * multipleValue);
			        IconVanish(0);
			    }
                else{
					// A wrong button costs a fault, and the icon is still broken as a defence
					// icon, matching what was shown rather than the button pressed.
					FaultTimes--;
					IconVanish(1);
                }
		};
		this.UIController.E_DefenceButton += () => {
			if (!isGameFinish && isGameStart && haveIconNow) 
                if(!isAttackIcon){
			        reactionAnimator.ChangeDefenceState();
					if(Random.value < criticalProbality){
			            crushCount +=3;
                        uiView.CriticalShow();
                    }
                    else{
                        crushCount ++;
                        uiView.GoodSpriteShow();
                    }
			        uiView.UpdateScore(crushCount);
			        UIController.UpdateMoneyLabel(crushCount * multipleValue);
			        IconVanish(1);
                }
                else{
                    FaultTimes--;
					IconVanish(0);
                }
		};
	}
	
	/// <summary>
	/// Shows the broken variant (0 gives sprite 2, 1 gives sprite 3), schedules hiding after
	/// IconBreakShowTime, and frees the slot so IconGenerate starts counting toward the next icon.
	/// </summary>
	void IconVanish(int index){
        if (index == 0) {
            uiView.IconSet(2);
        }
        else if(index == 1){
            uiView.IconSet(3);
        }
        StartCoroutine("delayVanishIcon");
        haveIconNow = false;
        curShowTime = 0;
	}
    IEnumerator delayVanishIcon() {
        yield return new WaitForSeconds(IconBreakShowTime);
        uiView.IconShowControll(false);
    }
#region 初始化、生成游戏对象及混杂处理
	void InitiatePlayer(){
	    GameObject playerObj = Instantiate(ResourcesManager.LoadPrefab("Player_ReactionGame")) as GameObject;
	    reactionAnimator = playerObj.GetComponent<ReactionAnimator>();
		reactionAnimator.enabled = true;
	    playerTrans = playerObj.transform;
		playerTrans.position = pointParent.Find("PlayerBornPoint").position;
	    playerTrans.eulerAngles = Vector3.up * 90;
	}
	
#region icon生成及管理
	void IconGenerate() {
        if (isGameStart && !isGameFinish && !haveIconNow) {
            if (curGenerateTime > IconGenerateDeltaTime) {
                // Cancels a pending hide from the last IconVanish; otherwise, with a generate
                // delay shorter than the break time, it would hide this new icon.
                StopCoroutine("delayVanishIcon");
                uiView.IconShowControll(true);
                // Attack and defence have roughly even odds, and the new icon restarts at the
                // right border.
                if (Random.value > 0.5) {
                    uiView.IconSet(0);
                    isAttackIcon = true;
                }
                else {
                    uiView.IconSet(1);
                    isAttackIcon = false;
                }
                iconTrans.localPosition = rightBorder;
                curGenerateTime = 0;
                haveIconNow = true;
            }
            else {
                curGenerateTime += Time.deltaTime;
            }
        } 
	}
#endregion 
#endregion
	
#region 游戏结束，相机转换,
	void GameFinish() {
        // The game counts as won only with at least 100 crush points, and critical hits count 3
        // toward this.
        if(crushCount < 100){
            isWin = false;
        }
        else{
            isWin = true;
        }
        // Setting this first stops all Update-driven icon logic and makes both button handlers
        // ignore input.
        isGameFinish = true;
        CleanAllIcon();
        ButtonEnabled(false);
        reactionAnimator.WinAnimationChange(isWin);
        StartCoroutine(GameFinishAnimationDone());
        MonoSingleton<AudioManager>.Instance.SetBgm(null);
		if(isWin){
			MonoSingleton<AudioManager>.Instance.PlaySoundEffect("MiniGameFinish");
		}else{
			MonoSingleton<AudioManager>.Instance.PlaySoundEffect("GameLose");
		}
    }
	
	IEnumerator GameFinishAnimationDone() {
		bool isLoop = true;
		WaitForSeconds waitTime = new WaitForSeconds(0.1f);
		// Polls every 0.1 seconds until the animator reports the win or lose animation done, then
		// shows the result with gold = crushCount × multipleValue, e.g. 120 × 5 = 600.
		while(isLoop){
			yield return waitTime;
			if(reactionAnimator.IsWinAnimationDone){
				isLoop = false;
			}
		}
		
		UIController.GameFinishShow(multipleValue * crushCount);
	}
	
	void CleanAllIcon() {
        UIController.CloseGameUI();
	}

    void SetCamaraController(Transform playerTrans) {
        myCamera = Camera.main.GetComponent<CameraController>();
        myCamera.InitiatePattern_0_Data(playerTrans);
        myCamera.SetCameraPattern(0, null);
    }
#endregion
	
#region 游戏开始
	void ButtonEnabled(bool enabled) {
        UIController.SetAttackBtnCollider(enabled);
        UIController.SetDefenceBtnCollider(enabled);
	}
	
	/// <summary>
	/// Called through Invoke by name; the game starts, enabling buttons and setting isGameStart,
	/// only when the countdown raises E_GameStart.
	/// </summary>
	void GameStartSet() {
	    GameStart _gameStart =  GameStart.GenerateGameStart(this.UIRoot.transform);
		_gameStart.E_GameStart += GameStartMethod;
		_gameStart._GameStart();
		MonoSingleton<AudioManager>.Instance.PlaySoundEffect("Ready");
    }
	
	void GameStartMethod(){
		 ButtonEnabled(true);
		 isGameStart = true;
	}
	
#endregion
	
#region 数据初始化，依据游戏模式设置（游戏时间，生成速度）
    void InitiateData() {
        // CSV values are loaded first so the mode switch below reads them rather than the field
        // defaults.
        SetCSVData();
        UIController = Singleton<MVC_MainController>.Instance.GetController<ReactionController>("Reaction");
        uiView = UIController.view;
        E_UpdateFaultTimes += uiView.UpdateFaultTimes;
		switch(GameData.MiniGameMode){
			case MiniGameMode.Easy:
				iconRemainingTime = ReactionEasyFadeTime;
				speedLowerLimit = ReactionEasyFadeTime;
                speedUpperLimit = ReactionEasyFadeLimitTime;
				multipleValue = easyGold;
				break;
			case MiniGameMode.Normal:
				iconRemainingTime = ReactionNormalFadeTime;
				speedLowerLimit = ReactionNormalFadeTime;
                speedUpperLimit = ReactionNormalFadeLimitTime;
				multipleValue = normalGold;
				break;
			case MiniGameMode.Hard:
				iconRemainingTime = ReactionHardFadeTime;
	            speedLowerLimit = ReactionHardFadeTime;
                speedUpperLimit = ReactionHardFadeLimitTime;		
				multipleValue = hardGold;
				break;
			default:
				break;
		}
		// This is the same Icon_Sprite transform the view holds; IconMove and IconGenerate move it
		// directly.
		iconTrans = this.UIRoot.transform.Find("GameUI").Find("Icon_Sprite");
		iconMoveSpeed = (rightBorder.x - leftBorder.x) / iconRemainingTime;
	    
		// Finishing early only takes effect once the countdown has started.
		UIController.E_GameFinishEarlier += () => {
			if(isGameStart)
				GameFinish();
		};

    }
#endregion
#endregion
}
