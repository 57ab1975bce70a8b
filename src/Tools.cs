/*
 * MoveUI hides a UI by moving it to local (2000, 2000, 2000), or shows it at the local origin.
 * BezierLine_2_Count evaluates a quadratic Bézier at a time from 0 to 1.
 */
using UnityEngine;

public static class Tools
{
    public static void MoveUI(Transform UITrans, bool isClosed)
    {
        if (isClosed)
            UITrans.localPosition = Vector3.one * 2000f;
        else
            UITrans.localPosition = Vector3.zero;
    }

    public static Vector3 BezierLine_2_Count(Vector3 from, Vector3 middle, Vector3 to, float time)
    {
        Vector3 result = from * (1f-time) * (1f-time) + middle * 2 * time * (1f-time) + to * time * time;
        return result;
    }
}
