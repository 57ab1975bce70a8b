// Stand-in for NGUI's UIDragScrollView: passes the presses and drags on an item to the scroll view above it.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
    private UIScrollView scrollView;

    private UIScrollView Target()
    {
        for (Transform t = transform; scrollView == null && t != null; t = t.parent)
        {
            UIScrollView[] found = t.GetComponents<UIScrollView>();
            if (found.Length > 0)
                scrollView = found[0];
        }
        return scrollView;
    }

    public void OnPress(bool isPressed)
    {
        if (Target() != null)
            scrollView.Press(isPressed);
    }

    public void OnDrag(Vector2 delta)
    {
        if (Target() != null)
            scrollView.Drag(delta);
    }
}
