/*
 * On Awake, narrows the panel's clip width when the screen is narrower than 5:3, and leaves it
 * unchanged otherwise.
 */
using UnityEngine;

public class NewsAdapter : MonoBehaviour {

	void Awake()
	{
		UIPanel panel = GetComponent<UIPanel>();
		float aspect = (float)Screen.width / (float)Screen.height;
		float standardAspect = 1.6666666f;
		// On a 4:3 screen the ratio is about 1.333 / 1.667 = 0.8, so a clip width of 1000 becomes
		// 800.
		float ratio = aspect / standardAspect;

		if (ratio < 1f)
		{
			// 对裁剪范围进行缩放
			Vector4 clipRegion = panel.baseClipRegion;
			panel.baseClipRegion = new Vector4(clipRegion.x, clipRegion.y, Mathf.Floor(clipRegion.z * ratio), clipRegion.w);
		}
	}
}
