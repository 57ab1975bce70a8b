/*
 * Runs the controls of the tutorial fight. Awake in the base class registers this controller, its
 * model and its view with MVC_MainController. Start then initialises the view, finds
 * GuideSceneController on the main camera, links the model's score events to the view, and creates
 * the pause handling. RegisterButtonEvent wires the on-screen buttons to PlayerController and
 * relies on pauseController, which Start creates. The step handlers hide a red marker and disable
 * a button so it fires once, then start a GuideSceneController coroutine. The tapAttack flag
 * blocks repeated attack steps until ResetAttackState clears it.
 */
using UnityEngine;

/// <summary>
/// 新手指导总控制器 MonoBehaviour
/// </summary>
public class NewbieGuideController : MVC_Controller 
{
	/// <summary>
	/// Sprite names swapped in by the press-state handlers in RegisterPlayerEvent.
	/// </summary>
	private const string pressedSpriteName = "anniu";
	private const string normalSpriteName = "anniu2";

	NewbieGuideModel model;
	public NewbieGuideView view; //开放方便主控脚本对View操作
	
	//见方法RegisterButtonEvent
	public GameObject back_Btn;
	public GameObject foward_Btn;
	public GameObject attack_Btn;
	public GameObject block_Btn;
	public GameObject skill_Btn;
	public UIEventListener attackEvent;
	public UIEventListener blockEvent;
	public UIEventListener skillEvent;
	
	/// <summary>
	/// Set by the first accepted attack press in AttackSmallGuide or BlockToAttackSmallGuide, and
	/// cleared only by ResetAttackState.
	/// </summary>
	bool tapAttack;

	GuideSceneController guidesceneController;
	public PlayerController player;
	private PauseController pauseController;
	
	//______________________________________________ 进入游戏的准备 ______________________________________________
	//见方法RegisterButtonEvent 和 RegisterPlayerEvent
	private UISprite backSprite;
	private UISprite fowardSprite;
	private UISprite attackSprite;
	private UISprite defenceSprite;
	private UISprite skillSprite;
	
	//______________________________________________ 继续游戏和暂停游戏的方法 ______________________________________________
	/// <summary>
	/// 继续游戏的方法
	/// </summary>
	private void ContinueMethod()
	{
		// 时间流速改变
		if (!guidesceneController.isGuidePaused)
			Time.timeScale = 1f;
		// 令玩家的按钮可按
		player.canPressButton = true;
	}
	
	/// <summary>
	/// 暂停游戏的方法
	/// </summary>
	private void PauseMethod()
	{
		// 令玩家的按键失效
		player.canPressButton = false;
		// 时间流速改变
		Time.timeScale = 0f;
	}
	
	/// <summary>
	/// 初始化关于暂停的所有内容
	/// </summary>
	private void InitiatePauseController()
	{
		pauseController = PauseController.GetPauseObj(transform, 3);

		// Ties the pause menu's continue and pause events to the time scale and button lock.
		pauseController.E_Continue += new Void_NoneHandler(ContinueMethod);
		pauseController.E_Pause += new Void_NoneHandler(PauseMethod);
	}
	
	//______________________________________________ 略注册事件相关 ______________________________________________
	/// <summary>
	/// 注册玩家类的事件
	/// </summary>
	public void RegisterPlayerEvent(PlayerController player)
	{
		// Each handler swaps the matching button sprite between pressed and normal. The sprite
		// fields are filled in RegisterButtonEvent, so that must run before these events fire.
		player.E_MoveBackChange += (bool isPressed)=>{
			if (isPressed)
			{
				backSprite.spriteName = pressedSpriteName;
			}
			else
			{
				backSprite.spriteName = normalSpriteName;
			}
		};
		
		player.E_MoveFowardChange += (bool isPressed)=>{
			if (isPressed)
			{
				fowardSprite.spriteName = pressedSpriteName;
			}
			else
			{
				fowardSprite.spriteName = normalSpriteName;
			}
		};
		
		player.E_AttackChange += (bool isPressed)=>{
			if (isPressed)
			{
				attackSprite.spriteName = pressedSpriteName;
			}
			else
			{
				attackSprite.spriteName = normalSpriteName;
			}
		};
		
		player.E_SkillChange += (bool isPressed)=>{
			if (isPressed)
			{
				skillSprite.spriteName = pressedSpriteName;
			}
			else
			{
				skillSprite.spriteName = normalSpriteName;
			}
		};
		
		player.E_BlockChange += (bool isPressed)=>{
			if (isPressed)
			{
				defenceSprite.spriteName = pressedSpriteName;
			}
			else
			{
				defenceSprite.spriteName = normalSpriteName;
			}
		};
	}
	
	protected override void Start()
	{
		base.Start();	
		
		// The view field exists here because Awake already ran UseMVC.
		view.InitiateData(transform);
		// 获得主控脚本
		guidesceneController = Camera.main.GetComponent<GuideSceneController>();


		RegisterModelEvent();
		InitiatePauseController();

		MonoSingleton<AudioManager>.Instance.SetBgm(null);

		// The platform back key opens the pause menu.
		BackListener.ChangeBaseBack( () => { pauseController.PauseMethod(null);} );
	}
	
	protected override void InitiateName()
	{
		_name = "NewbieGuide";
	}
	
	// 注册MVC中的东西
	protected override void UseMVC()
	{
		// Each register call stores the object under its _name; "NewbieGuide" is used for all
		// three, one per dictionary.
		MVC_MainController.Instance.RegisterController<NewbieGuideController>(gameObject);
		model = MVC_MainController.Instance.RegisterModel<NewbieGuideModel>();
		view = MVC_MainController.Instance.RegisterView<NewbieGuideView>(gameObject);
	}
	
	//-------------------------------------------------接下来分情况写入方法
	//在方法中将Back变为切换攻击，Foward模仿Attack所以仅显示红色箭头
	public void AttackShow(bool isAttackSmall)
	{
		//方向的红色箭头要消失，替代的是攻击的
		view.SetButtonMark(1, false);
		foward_Btn.GetComponent<UISprite>().color = Color.white;//判断是否已经使用，将悬浮窗颜色恢复
		
		view.SetDepthToShow(2, true);//切换攻击的悬浮窗要到前方
		view.SetButtonMark(2, true);//攻击按钮的鼠标显示要开
		
		//将方向的暂时关闭，防止误按
		back_Btn.collider.enabled = false;
		back_Btn.GetComponent<UISprite>().color = Color.white;//判断是否已经使用，将悬浮窗颜色恢复
		foward_Btn.collider.enabled = false;
		foward_Btn.GetComponent<UISprite>().color = Color.white;//判断是否已经使用，将悬浮窗颜色恢复

		//仅保留攻击，关闭防御和技能
		attack_Btn.collider.enabled = true;
		skill_Btn.collider.enabled = false;
		block_Btn.collider.enabled = false;

		// For the small-attack step, the attack button's handler is replaced so a press goes to
		// the guide instead of the player.
		if (isAttackSmall)
		{
			RegisterAttackSmallGuide();
		}
	}
	
	//改变注册的事件
	public void RegisterButtonEvent (Transform UIRoot, PlayerController playerController)
	{
		Transform playerPanel = UIRoot.Find("Player_Control_Panel");
		back_Btn = playerPanel.Find("Back_Button").gameObject;
		foward_Btn = playerPanel.Find("Foward_Button").gameObject;
		attack_Btn = playerPanel.Find("Attack_Button").gameObject;
		block_Btn = playerPanel.Find("Block_Button").gameObject;
		skill_Btn = playerPanel.Find("Skill_Button").gameObject;
		
		backSprite = back_Btn.GetComponent<UISprite>();
		fowardSprite = foward_Btn.GetComponent<UISprite>();
		attackSprite = attack_Btn.GetComponent<UISprite>();
		skillSprite = skill_Btn.GetComponent<UISprite>();
		defenceSprite = block_Btn.GetComponent<UISprite>();
		
		UIEventListener back_Button = back_Btn.GetComponent<UIEventListener>();
		// The listeners are added with +=, so calling this twice would run each player action
		// twice per press.
		back_Button.onPress += playerController.MoveBack;
		
		UIEventListener foward_Button = foward_Btn.GetComponent<UIEventListener>();
		foward_Button.onPress += playerController.MoveFowrd;
		
		// 攻击按钮
		attackEvent = playerPanel.Find("Attack_Button").GetComponent<UIEventListener>();
		attackEvent.onPress += playerController.Attack;
		
		// 防御按钮
		blockEvent = playerPanel.Find("Block_Button").GetComponent<UIEventListener>();
		blockEvent.onPress += playerController.Block;
		// 技能按钮
		skillEvent = playerPanel.Find("Skill_Button").GetComponent<UIEventListener>();
		skillEvent.onPress += playerController.Skill;
		
		// 暂停按钮
		UIEventListener.Get(transform.Find("Upper_Panel").Find("Pause_Button").gameObject, true).onClick += pauseController.PauseMethod;
	}
	
	public void RegisterAttackSmallGuide()
	{
		// Setting onPress to null first removes PlayerController.Attack and any other handler, so
		// only the guide step runs.
		attackEvent.onPress= null;
		attackEvent.onPress += AttackSmallGuide;
	}
	
	private void RegisterModelEvent()
	{
		// Score changes in the model update the view labels through these subscriptions.
		model.playerGetScore += new Void_IntHandler( view.UpdatePlayerScore ); 
		model.enemyGetScore += new Void_IntHandler( view.UpdateEnemyScore );
	}
	
	
	// 根据导师所给过的事件，进行适当的响应
	
	// 导师说明防御界面的作用
	public void BlockGuide(GameObject Button, bool isPressed)
	{
		// Acts on press-down only. The block marker is hidden and the block button disabled before
		// the guide's block sequence starts.
		if (isPressed)
		{
			view.SetButtonMark(3, false);
			block_Btn.collider.enabled = false; // 按一次
			guidesceneController.GuideStart();
			StartCoroutine(guidesceneController.PlayerBlock());
		}
	}
	
	public void ResetAttackState()
	{
		tapAttack = false;
	}
	
	public void AttackBigGuide(GameObject Button, bool isPressed)
	{
		// Acts on press-down only. Attack and skill are both disabled so nothing can be pressed
		// while the first guide finishes.
		if (isPressed)
		{
			view.SetButtonMark(4, false);
			
			guidesceneController.StartAttackBig();
			
			attack_Btn.collider.enabled = false; // 按一次
			StartCoroutine(guidesceneController.Guide_1_Finish());
			skill_Btn.collider.enabled = false;//防止玩家在最后操作
		}
	}
	
	public void BlockToAttackSmallGuide(GameObject Button, bool isPressed)
	{
		// Only the first press while tapAttack is false goes on to the big-attack guide.
		if (isPressed && !tapAttack)
		{
			tapAttack = true;
			
			view.SetButtonMark(2, false);
			
			attack_Btn.collider.enabled = false; // 按一次
			
			StartCoroutine(guidesceneController.AttackBigGuide());
		}
	}
	
	//介绍基本的出招，此为基础的进攻行动
	public void AttackSmallGuide(GameObject Button, bool isPressed)
	{
		// The first accepted press sets tapAttack, so later presses do nothing until
		// ResetAttackState.
		if (isPressed && !tapAttack)
		{
			tapAttack = true;
			
			view.SetButtonMark(2, false);
			
			attack_Btn.collider.enabled = false;//防止多次点击
			
			StartCoroutine(guidesceneController.EnemyMoveFoward());
		}
	}
}
