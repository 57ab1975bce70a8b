/*
 * Picks a score digit cell on a 4-column sprite sheet by moving the material's texture offset,
 * with rows counted from the top.
 */
using UnityEngine;

public class ScoreShow {

	public static void ScoreChange(int score,Material mat)
	{
		int indexX = score % 4;
		int indexY = 3 - score / 4;
		mat.color = Color.white;
		mat.mainTextureOffset = Vector2.right * indexX * 0.25f + Vector2.up * indexY * 0.33f;
	}

}
