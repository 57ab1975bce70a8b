/*
 * Drives the training score display. It loads two score materials and two lamp materials, then
 * sets their starting look based on the loaded scene. On each score it updates that side's digit
 * and flashes that side's lamp for lightUpTime seconds. The materials are loaded in Start, so the
 * public methods need Start to have run first.
 */
using UnityEngine;
using System.Collections;

public class TrainScoreShow : MonoBehaviour {

	Material playerScore;
	Material enemyScore;
	Material playerLamp;
	Material enemyLamp;
	/// <summary>
	/// Seconds a lamp stays lit after a score before it turns black again.
	/// </summary>
	float lightUpTime = 1;

	void Start () {

		InitiateData();

		// In the main menu both lamps show their colours as a static display; in other scenes they
		// start dark.
		if(Application.loadedLevelName == SceneName.MainMenuScene)
			InitiateGameMenuScoreAndLamp();
		else
			InitiateScoreAndLamp();

	}

	void InitiateScoreAndLamp()
	{
		playerLamp.SetColor("_TintColor", Color.black);
		enemyLamp.SetColor("_TintColor", Color.black);
		ScoreShow.ScoreChange(0,playerScore);
		ScoreShow.ScoreChange(0,enemyScore);
	}

	/// <summary>
	/// 初始化展示界面
	/// </summary>
	public void InitiateGameMenuScoreAndLamp()
	{
		playerLamp.SetColor("_TintColor", Color.green);
		enemyLamp.SetColor("_TintColor", Color.red);
		ScoreShow.ScoreChange(0, playerScore);
		ScoreShow.ScoreChange(0, enemyScore);
	}

	/// <summary>
	/// 玩家得分
	/// </summary>
	/// <param name="score">Score.</param>
	public void PlayerGetScore(int score)
	{
		ScoreShow.ScoreChange(score,playerScore);
		StartCoroutine(PlayerLampLightUp());
	}

	/// <summary>
	/// 敌人得分
	/// </summary>
	/// <param name="score">Score.</param>
	public void EnemyGetScore(int score)
	{
		ScoreShow.ScoreChange(score, enemyScore);
		StartCoroutine(EnemyLampLightUp());
	}

	IEnumerator PlayerLampLightUp()
	{
		playerLamp.SetColor("_TintColor", Color.green);
		yield return new WaitForSeconds(lightUpTime);
		playerLamp.SetColor("_TintColor", Color.black);
	}

	IEnumerator EnemyLampLightUp()
	{
		enemyLamp.SetColor("_TintColor", Color.red);
		yield return new WaitForSeconds(lightUpTime);
		enemyLamp.SetColor("_TintColor", Color.black);
	}


	/// <summary>
	/// 加载资源
	/// </summary>
	void InitiateData()
	{
		playerScore = ResourcesManager.LoadMaterial("TrainPlayerScore");
		enemyScore = ResourcesManager.LoadMaterial("TrainEnemyScore");
		playerLamp = ResourcesManager.LoadMaterial("TrainPlayerLamp");
		enemyLamp = ResourcesManager.LoadMaterial("TrainEnemyLamp");

	}
}
