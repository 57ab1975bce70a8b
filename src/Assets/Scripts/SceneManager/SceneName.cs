/*
 * Scene names kept as strings in one place; other code compares against them, as TrainScoreShow
 * does, or loads them, as ReactionController does on retry.
 */
using UnityEngine;

public static class SceneName {

	public static string InitiateScene = "InitiateScene";
	public static string LoadingScene = "LoadingScene";
	public static string GameMenuScene = "GameMenuScene";
	public static string FightingScene = "FightingScene";
	public static string MainMenuScene = "MainMenuScene";
	public static string GuideScene = "GuideScene";
	public static string EquipmentScene = "EquipmentScene";
	public static string ShopScene = "ShopScene";
	public static string ReactionGame = "ReactionGame";
	public static string HitBubblesGame = "HitBubblesGame";
	
}
