// Stand-in for NGUI's UIRoot: the enabled roots and a fixed virtual screen height.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();

    // The height of the UI in virtual pixels, whatever the screen: a fixed-size root.
    public int activeHeight = 720;

    private void OnEnable()
    {
        list.Add(this);
    }

    private void OnDisable()
    {
        list.Remove(this);
    }
}
