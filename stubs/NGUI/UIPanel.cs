// Stand-in for NGUI's UIPanel: keeps its alpha, depth and clip region.
using UnityEngine;

public class UIPanel : UIRect
{
    private float panelAlpha = 1f;
    public int depth;
    public Vector4 baseClipRegion;

    public override float alpha
    {
        get { return panelAlpha; }
        set { panelAlpha = value; }
    }
}
