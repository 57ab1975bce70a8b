/*
 * Controller for the reaction minigame's UI. It finds the buttons under GameUI and forwards
 * attack, defence and finish-early clicks as events unless paused. It shows the end panel, adds
 * earned gold, and handles pause through Time.timeScale. Start must run before the other methods,
 * since it looks up the objects they use.
 */
using UnityEngine;

public class ReactionController : MVC_Controller {

	GameFinishUI gameFinishUI;

	GameObject backGroundBtnObj;

	public ReactionModel model;
	public ReactionView view;

	GameObject pauseObj;
	GameObject attackBtn;
	GameObject defenceBtn;
	UILabel MoneyValue_Label;

	public event Void_NoneHandler E_GameFinishEarlier;
	public event Void_NoneHandler E_AttackButton;
	public event Void_NoneHandler E_DefenceButton;

	Transform gameUI;
	PauseController pauseController;

	bool isGamePause;

	public void GameFinishUISet()
	{
		gameFinishUI = GameFinishUI.GetFinishUI(transform);
		
		gameFinishUI.E_RetryEvent += () => {
			
			// Retry reloads the whole ReactionGame scene.
			Singleton<SceneManager>.Instance.LoadScene(SceneName.ReactionGame);};
	}

	public void UpdateMoneyLabel(int moneyCount)
	{
		MoneyValue_Label.text = moneyCount.ToString();
	}

	#region 回调方法
	
	//最后阶段自动完成回调
	public void FinishEarlierMethod(GameObject button)
	{
		if(!isGamePause)
			E_GameFinishEarlier();
	}
	#endregion

	protected override void Start ()
	{
		base.Start ();

		InitiateData();

		RegisterAllOfBtns();

		//view可见状态的初始化
		view.InitiateView(transform);

		// Both action buttons start with colliders disabled and ignore clicks until
		// SetAttackBtnCollider or SetDefenceBtnCollider enables them.
		SetAttackBtnCollider(false);
		SetDefenceBtnCollider(false);

		GameFinishUISet();

		// The back action routes to the same PauseMethod as the pause button.
		BackListener.ChangeBaseBack(() => {

			pauseController.PauseMethod(null);
		});
	}

	public void CloseGameUI()
	{
		TweenAlpha ta = gameUI.GetComponent<TweenAlpha>();

		// GameUI is deactivated only after the alpha tween finishes, so the fade is seen first.
		ta.onFinished.Add(new EventDelegate(() => {
			gameUI.gameObject.SetActiveRecursively(false);
		}));

		ta.PlayForward();

	}

	#region 初始化操作
	//组件初始化
	void InitiateData()
	{
		gameUI = transform.Find("GameUI");
		attackBtn = gameUI.Find("Attack_Button").gameObject;
		defenceBtn = gameUI.Find("Defence_Button").gameObject;
		backGroundBtnObj = gameUI.Find("BackGround_Button").gameObject;

		MoneyValue_Label = backGroundBtnObj.transform.Find("Money_Sprite").Find("MoneyValue_Label").GetComponent<UILabel>();
		InitiatePauseController();

		MonoSingleton<AudioManager>.Instance.SetBgm("BGM_MiniGame");
	}

	void RegisterAllOfBtns()
	{
		UIEventListener.Get(transform.Find("GameUI").Find("Pause_Button").gameObject).onClick += pauseController.PauseMethod;

		UIEventListener.Get(attackBtn).onClick += AttackMethod;

		UIEventListener.Get(defenceBtn).onClick += DefenceMethod;

		UIEventListener.Get(backGroundBtnObj).onClick += FinishEarlierMethod;
	}

	#endregion

	public void GameFinishShow(int amount)
	{
		gameFinishUI.MiniPanelShow(true);
		gameFinishUI.MiniChangeFinishCount(amount);
		// Adds the amount to stored gold each time this is called.
		PlayerPrefsManager.Gold += amount;
	}

	//按钮变灰不可用动作
	public void SetAttackBtnCollider(bool isEnabled)
	{
		attackBtn.collider.enabled = isEnabled;
	}

	public void SetDefenceBtnCollider(bool isEnabled)
	{
		defenceBtn.collider.enabled = isEnabled;
	}



	#region control 回调方法
	//攻击方法
	void AttackMethod(GameObject button)
	{
		if(!isGamePause)
			E_AttackButton();
	}
	//防御方法
	void DefenceMethod(GameObject button)
	{
		if(!isGamePause)
			E_DefenceButton();
	}
	#endregion
	#region 游戏暂停系统

	//暂停
	void ResumeMethod()
	{
		GamePauseSet(false);
	}
	void PauseMethod()
	{
		GamePauseSet(true);
	}

	void GamePauseSet(bool isPause)
	{
		if(isPause)
		{
			// timeScale 0 freezes scaled time, while isGamePause separately blocks the button
			// events that still arrive during the pause.
			Time.timeScale = 0;
			isGamePause = true;
		}
		else
		{
			Time.timeScale = 1;
			isGamePause = false;
		}
	}

	void InitiatePauseController()
	{
		// Pause and continue from the pause UI toggle GamePauseSet.
		pauseController = PauseController.GetPauseObj(transform, 3);
		pauseController.E_Pause += PauseMethod;
		pauseController.E_Continue += ResumeMethod;
	}
	#endregion

	protected override void InitiateName()
	{
		_name = "Reaction";
	}



	protected override void UseMVC()
	{
		//控制器
		Singleton<MVC_MainController>.Instance.RegisterController<ReactionController>(gameObject);

		//M层
		model = Singleton<MVC_MainController>.Instance.RegisterModel<ReactionModel>();

		//V层
		view = Singleton<MVC_MainController>.Instance.RegisterView<ReactionView>(gameObject);
		
	}
}
