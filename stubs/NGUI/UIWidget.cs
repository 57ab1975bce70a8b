// Stand-in for NGUI's UIWidget: keeps color, alpha, depth and size; nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int depth;
    public int width = 100;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    // Sizes a widget to its art; there is no art, so the size stays.
    public void MakePixelPerfect()
    {
    }
}
