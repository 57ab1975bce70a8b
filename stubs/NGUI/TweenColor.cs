// Stand-in for NGUI's TweenColor: tweens the color of the widget on the object.
using UnityEngine;

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void Sample(float factor)
    {
        UIWidget[] widgets = GetComponents<UIWidget>();
        if (widgets.Length > 0)
            widgets[0].color = Color.Lerp(from, to, factor);
    }
}
