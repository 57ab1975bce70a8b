/*
 * Forwards this button's press and drag events to a scroll view, so dragging on it scrolls.
 */
using UnityEngine;

public class SrollViewButton : MonoBehaviour
{
    [SerializeField]
    private UIDragScrollView dragScrollView;

    void OnPress(bool isPressed)
    {
        dragScrollView.OnPress(isPressed);
    }

    void OnDrag(Vector2 delta)
    {
        dragScrollView.OnDrag(delta);
    }
}
