/*
 * Stores the tutorial's player and enemy scores. Each setter stores the value and raises its
 * event, which throws if nothing is subscribed; NewbieGuideController subscribes in
 * RegisterModelEvent.
 */
using UnityEngine;

/// <summary>
/// 新手指导的模型类
/// </summary>
public class NewbieGuideModel : MVC_Model
{
#region 事件 玩家改变积分的事件
	public event Void_IntHandler playerGetScore;
	public event Void_IntHandler enemyGetScore;
#endregion
	
#region 数据区域 主要是玩家和对手的数据
	int playerScore;
	public int PlayerScore
	{
		get
		{
			return playerScore;
		}
		
		set
		{
			playerScore = value;
			playerGetScore(playerScore);
		}
	}
	
	int enemyScore;
	public int EnemyScore
	{
		get
		{
			return enemyScore;
		}
		
		set
		{
			enemyScore = value;
			enemyGetScore(enemyScore);
		}
	}
#endregion
	
	protected override void InitiateName()
	{
		_name = "NewbieGuide";
	}
	
}
