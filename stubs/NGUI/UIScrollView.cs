// Stand-in for NGUI's UIScrollView: a press and drags move the content; ResetPosition puts it back where it started.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    private Vector3 startPosition;
    private bool pressed;

    private void Awake()
    {
        startPosition = transform.localPosition;
    }

    public void ResetPosition()
    {
        transform.localPosition = startPosition;
    }

    internal void Press(bool isPressed)
    {
        pressed = isPressed;
    }

    internal void Drag(Vector2 delta)
    {
        if (pressed)
            transform.localPosition = transform.localPosition + (Vector3)delta;
    }
}
