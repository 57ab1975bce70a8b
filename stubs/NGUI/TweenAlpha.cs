// Stand-in for NGUI's TweenAlpha: tweens the alpha of the widget or panel on the object.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    private float ownAlpha = 1f;

    // The alpha of the widget or panel on the object (kept here when the object has neither).
    public float value
    {
        get
        {
            UIRect[] rects = GetComponents<UIRect>();
            return rects.Length > 0 ? rects[0].alpha : ownAlpha;
        }
        set
        {
            UIRect[] rects = GetComponents<UIRect>();
            if (rects.Length > 0)
                rects[0].alpha = value;
            else
                ownAlpha = value;
        }
    }

    protected override void Sample(float factor)
    {
        value = from + (to - from) * factor;
    }
}
