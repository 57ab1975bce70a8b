/*
 * Holds the tutorial's UI references, which InitiateData finds under the UI root and which must be
 * set before other calls. It offers small commands for the controller: per-button markers and draw
 * depth by ID 0 to 4, reminder text, the coach fade-in, the blackboard colour tween, the score
 * labels and the timer label.
 */
using UnityEngine;

/// <summary>
/// 新手指导视图类
/// </summary>
public class NewbieGuideView : MVC_View
{
	//所有的提示文字内容
	public const string Remind_Move = "Use movement to control distance";
	public const string Remind_Attack = "A successful hit can get scores";
	public const string Remind_Skill = "Use the skills to make your attacks more changeable";
	public const string Remind_Block = "Defense can resist most of the attacks";
	
	UILabel reminderLabel;//引导中的提示内容， 根据事件来变换
	
	//部分按键上的指示标记，要在InitiateData方法中获得
	GameObject BackMark;
	GameObject FowardMark;
	GameObject AttackMark;
	GameObject BlockMark;
	GameObject SkillMark;

	//指导按钮点击会使用的东西
	TweenColor BlackBoardTween; // 点击防御和技能会有黑布上色的动画
	UISprite backSprite; // 左移的方向按键
	UISprite fowardSprite; // 右移的方向按键
	UISprite attackSprite; // 攻击按键
	UISprite blockSprite; // 防御按键
	UISprite skillSprite; // 技能按键
	
	// 按住攻击的过程进度条
	public UISlider PressTime_Slider;
	
	//玩家和敌人的分数
	UILabel playerScore;
	UILabel enemyScore;

	//导师的显示对象，在InitiateData方法中获得
	GameObject coachObj;

	UILabel timeLabel; 
	
	/// <summary>
	/// 因为有两个干扰敌人按键的字体，提醒功能可选
	/// </summary>
	public void ReminderShow(bool isShow, string text = "")
	{
		if (isShow)
		{
			// Toggles the label's parent, so the whole reminder panel shows or hides.
			reminderLabel.parent.gameObject.SetActiveRecursively(true);
			reminderLabel.text = text;
		}
		else
		{
			reminderLabel.parent.gameObject.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// 查找自身的对象
	/// </summary>
	public void InitiateData(Transform UIRoot)
	{
		Transform playerPanel = UIRoot.Find("Player_Control_Panel");
		
		BackMark = playerPanel.Find("Back_Button").Find("Mark").gameObject;
		FowardMark = playerPanel.Find("Foward_Button").Find("Mark").gameObject;
		AttackMark = playerPanel.Find("Attack_Button").Find("Mark").gameObject;
		BlockMark = playerPanel.Find("Block_Button").Find("Mark").gameObject;
		SkillMark = playerPanel.Find("Skill_Button").Find("Mark").gameObject;
		
		BlackBoardTween = UIRoot.Find("BlackBoard_Sprite").GetComponent<TweenColor>();

		backSprite = playerPanel.Find("Back_Button").GetComponent<UISprite>();
		fowardSprite = playerPanel.Find("Foward_Button").GetComponent<UISprite>();
		attackSprite = playerPanel.Find("Attack_Button").GetComponent<UISprite>();
		blockSprite = playerPanel.Find("Block_Button").GetComponent<UISprite>();
		skillSprite = playerPanel.Find("Skill_Button").GetComponent<UISprite>();

		Transform upperPanel = UIRoot.Find("Upper_Panel");
		playerScore = upperPanel.Find("PlayerInfo_Sprite").Find("Score_Label").GetComponent<UILabel>();
		enemyScore = upperPanel.Find("EnemyInfo_Sprite").Find("Score_Label").GetComponent<UILabel>();
		
		coachObj = UIRoot.Find("Coach_Sprite").gameObject;
		
		timeLabel = upperPanel.Find("Time_Sprite").Find("Time_Label").GetComponent<UILabel>();
		
		reminderLabel = UIRoot.Find("Reminder").Find("Label").GetComponent<UILabel>();
	}

	/// <summary>
	/// 根据ID显示或消失红色箭头
	/// Remark: 0代表后退， 1代表前进，2代表攻击，3代表防御，4代表技能
	/// </summary>
	public void SetButtonMark(int ButtonID, bool isMarked)
	{
		// IDs outside 0 to 4 are ignored.
		switch(ButtonID){
		case 0: BackMark.SetActiveRecursively(isMarked); break;
		case 1: FowardMark.SetActiveRecursively(isMarked); break;
		case 2: AttackMark.SetActiveRecursively(isMarked); break;
		case 3: BlockMark.SetActiveRecursively(isMarked); break;
		case 4: SkillMark.SetActiveRecursively(isMarked); break;
		default: break;
		}
	}

	/// <summary>
	/// 导师出现
	/// </summary>
	public void CoachShow(EventDelegate callBack)
	{
		coachObj.SetActiveRecursively(true);

		TweenAlpha tween = coachObj.GetComponent<TweenAlpha>();
		// The callback is appended to the tween's finish list, so each call adds another callback.
		tween.onFinished.Add(callBack);
		tween.PlayForward();
	}

	/// <summary>
	/// 开始倒计时
	/// </summary>
	public void ShowTime()
	{
		// Only shows the timer label; nothing here changes its text.
		timeLabel.gameObject.SetActiveRecursively(true);
	}

	private string TimeChange(int remainingTime)
	{
		// Converts seconds to m:ss, padding seconds below 10. For example, 125 gives 2 min and 5
		// s, shown as "2:05".
		int min = remainingTime / 60; // 分
		int sec = remainingTime % 60; // 秒

		string secString;
		if (sec < 10)
			secString = "0" + sec;
		else
			secString = sec.ToString();
		return min.ToString() + ":" + secString;
	}
	
	/// <summary>
	/// 让练习中的一些贴图能挡住UI	原理是贴图和UI的显示层不一样，这是是可以遮挡UI，然后当深度重新设置时则不遮挡
	/// 0表示向左移动， 1表示移动向右， 2表示攻击， 3表示防御， 4表示技能
	/// </summary>
	public void SetDepthToShow(int ID, bool canShow)
	{
		// Depth 1 draws the button above the covering texture, and -1 lets the texture cover it.
		switch(ID){
		case 0:
			if (canShow)
				backSprite.depth = 1;
			else
				backSprite.depth = -1;
			break;
		case 1:
			if (canShow)
				fowardSprite.depth = 1;
			else
				fowardSprite.depth = -1;
			break;
		case 2:
			if (canShow)
				attackSprite.depth = 1;
			else
				attackSprite.depth = -1;
			break;
		case 3:
			if (canShow)
				blockSprite.depth = 1;
			else
				blockSprite.depth = -1;
			break;
		case 4:
			if (canShow)
				skillSprite.depth = 1;
			else
				skillSprite.depth = -1;
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// 黑布上色
	/// </summary>
	public void BlackBoardColorTween(bool isFoward, float alpha = 1)
	{
		if (isFoward)
		{
			// Sets the target alpha before playing, so each forward play can fade to a different
			// darkness. Reverse returns to the tween's start colour.
			BlackBoardTween.to.a = alpha;
			BlackBoardTween.PlayForward();
		}
		else
		{
			BlackBoardTween.PlayReverse();
		}
	}
	
	//UI显示的更新
	public void UpdatePlayerScore(int score)
	{
		playerScore.text = score.ToString();
	}
	
	//UI显示的更新
	public void UpdateEnemyScore(int score)
	{
		enemyScore.text = score.ToString();
	}
	
	protected override void InitiateName()
	{
		_name = "NewbieGuide";
	}
}
