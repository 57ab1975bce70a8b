// Stand-in for NGUI's UIToggle: a checkbox, or a radio button when it shares a group; a change of value calls onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    private static readonly List<UIToggle> enabledToggles = new List<UIToggle>();

    public static UIToggle current;

    public List<EventDelegate> onChange = new List<EventDelegate>();
    /// <summary>
    /// This is never read here, so every toggle starts off; NGUI sets the toggle to this value at
    /// start.
    /// </summary>
    public bool startsActive;
    public int group;

    private bool state;

    public bool value
    {
        get { return state; }
        set
        {
            if (value == state)
                return;
            if (value && group != 0)
                foreach (UIToggle other in enabledToggles.ToArray())
                    if (other != this && other.group == group && other.state)
                        other.Set(false);
            Set(value);
        }
    }

    private void Set(bool on)
    {
        state = on;
        UIToggle previous = current;
        current = this;
        EventDelegate.Execute(onChange);
        current = previous;
    }

    private void OnEnable()
    {
        enabledToggles.Add(this);
    }

    private void OnDisable()
    {
        enabledToggles.Remove(this);
    }

    // A click flips a checkbox; a radio button that is on stays on.
    private void OnClick()
    {
        if (group == 0 || !state)
            value = !value;
    }
}
