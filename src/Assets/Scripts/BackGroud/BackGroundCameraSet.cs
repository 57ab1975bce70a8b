/*
 * Rescales the background parents once, in Awake, to fit the screen shape. The target is the
 * screen's width/height ratio divided by a fixed 1.6666666666 ratio, and ScaleChange applies it.
 */
using UnityEngine;

public class BackGroundCameraSet : MonoBehaviour {

	public bool willStrech;
	[SerializeField]Transform[] targetParents;

	void Awake()
	{
		float targetScale = ScaleChangeCalculate();
		ScaleChange(targetScale);
	}


	void ScaleChange(float targetScale)
	{
		if(targetScale == 1)    //相同宽高比
		{
			return;
		}
		else if(targetScale > 1)  //手机屏幕的宽高比大，屏幕左右两侧出现黑边
		{
			// Wider screens are only stretched when willStrech is set.
			if(willStrech)
				foreach(Transform targetParent in targetParents)
			{
				targetParent.localScale = Vector2.one * targetScale;
			}
		}
		else                     //手机屏的背景两侧出现黑边
		{
			foreach(Transform targetParent in targetParents)
			{
				targetParent.localScale = Vector2.right * targetScale + Vector2.up;
				
				//左右边位置不变
				Vector3 oriPos = targetParent.localPosition;
				// X positions are scaled by the same factor as x scale, so the layout narrows
				// evenly; with a factor of 0.8, x=5 moves to 4.
				targetParent.localPosition = oriPos.x * targetScale * Vector3.right + oriPos.y * Vector3.up;
			}
		}
	}

	float ScaleChangeCalculate()
	{
		float realRatio = 1.0f * Screen.width / Screen.height;

		//策划给的宽高比
		float goodRatio = 1.6666666666f;

		return realRatio / goodRatio;

	}
}
