/*
 * On each enable, points this object's TweenPosition from its current local position to a spot
 * offset by 10 units on each of two axes, picked by _dir.
 */
using UnityEngine;

public class ArrowTweenSet : MonoBehaviour {

    public enum Dir
    {
        leftUp,
        rightDown,
        rightUp
    }
    public Dir _dir;

	void OnEnable () {

        Vector3 direction;
        // Example: leftUp gives an offset of (10, -10, 0). A value outside the three cases gives
        // no movement.
        if (_dir == Dir.leftUp)
            direction = (Vector3.right + Vector3.down) * 10f;
        else if (_dir == Dir.rightDown)
            direction = (Vector3.left + Vector3.up) * 10f;
        else if (_dir == Dir.rightUp)
            direction = (Vector3.right + Vector3.up) * 10f;
        else
            direction = Vector3.zero;
        TweenPosition tween = GetComponent<TweenPosition>();
        tween.from = transform.localPosition;
        tween.to = transform.localPosition + direction;
    
	}
}
