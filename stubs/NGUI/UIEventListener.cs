// Stand-in for NGUI's UIEventListener: turns the NGUI messages an object receives into calls of its delegates.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public VectorDelegate onDrag;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
            listener = go.AddComponent<UIEventListener>();
        return listener;
    }

    // The game's NGUI build took a second flag here; no caller shows what it changed, so it changes nothing.
    public static UIEventListener Get(GameObject go, bool flag)
    {
        return Get(go);
    }

    private void OnClick()
    {
        if (onClick != null)
            onClick(gameObject);
    }

    private void OnPress(bool isPressed)
    {
        if (onPress != null)
            onPress(gameObject, isPressed);
    }

    private void OnDrag(Vector2 delta)
    {
        if (onDrag != null)
            onDrag(gameObject, delta);
    }
}
