// Stand-in for NGUI's UIRect: the common base of widgets and panels (alpha, parent, anchors).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }

    // The nearest rect above this one. A blank placeholder parent is asked for its widget, as placeholders are for what they lack.
    public UIRect parent
    {
        get
        {
            for (Transform t = transform.parent; t != null; t = t.parent)
            {
                UIRect[] rects = t.GetComponents<UIRect>();
                if (rects.Length > 0)
                    return rects[0];
                if (t.gameObject.placeholder)
                    return t.GetComponent<UIWidget>();
            }
            return null;
        }
    }

    // Anchors are layout, and no layout is kept: there is nothing to update.
    public void UpdateAnchors()
    {
    }

    /// <summary>
    /// This is also empty, so no anchor target is found again, unlike NGUI.
    /// </summary>
    public void ResetAnchors()
    {
    }
}
