/*
 * Spins the attached object around its Y axis by horizontal touch swipes, ignoring swipes that
 * began over a UI object reported by UICamera.hoveredObject, unless that object is named
 * BackCollider. Each Update takes the frame's swipe from rotateXCalculate, turns it into a target
 * angle in RotateEffectSet and applies it in RotateUpdateMethod.
 */
using UnityEngine;

public class PlayerRotate : MonoBehaviour
{
    private const float coefficient = 3f; //减缓转动速度的灵敏度

    private Vector3 mousePos;
    private bool isOnUI;
    private float scale;

    private float targetEularAngel_Y;
    private Quaternion targetRotation;
    public float testX;
	
	private void Awake()
	{
		targetEularAngel_Y = transform.localEulerAngles.y;
        targetRotation = Quaternion.Euler(0, targetEularAngel_Y, 0);
        // Scales swipe distance to an 800-pixel-wide screen: at width 1600 scale is 0.5, so a
        // 20-pixel drag counts as 10 and turns the object by 30 degrees.
        scale = 800f / Screen.width;
    }
	
	private void Update()
	{
        testX = rotateXCalculate();
        RotateEffectSet(testX);
        RotateUpdateMethod();
	}

    /// <summary>
    /// 改变素材的运动效果
    /// </summary>
    /// <param name="moveX"></param>
    private void RotateEffectSet(float moveX)
    {
        if (moveX == 0)
        {
            // Wraps the angle into range only on idle frames, e.g. -30 becomes 330; targetRotation
            // is left alone because the orientation is unchanged.
            if (targetEularAngel_Y < 0)
            {
                targetEularAngel_Y = (targetEularAngel_Y % 360) + 360;
            }
            else if (targetEularAngel_Y > 360)
            {
                targetEularAngel_Y = targetEularAngel_Y % 360;
            }
            return;
        }
        targetEularAngel_Y -= coefficient * moveX;
        targetRotation = Quaternion.Euler(0, targetEularAngel_Y, 0);
    }

    /// <summary>
    /// 实际执行素材转动的方法
    /// </summary>
    private void RotateUpdateMethod()
    {
        transform.rotation = targetRotation;
    }

    private float rotateXCalculate()
    {
        if (Input.touchCount > 0)
        {
            // Follows only the newest touch; isOnUI is set at its Began phase and kept for the
            // moves that follow.
            Touch touch = Input.touches[Input.touches.Length - 1];
            if (touch.phase == TouchPhase.Began)
            {
                if (UICamera.hoveredObject && UICamera.hoveredObject.name!= "BackCollider")
                {
                    isOnUI = true;
                }
                else
                {
                    isOnUI = false;
                }
            }
            if (!isOnUI && touch.phase == TouchPhase.Moved)
            {
                return touch.deltaPosition.x * scale;
            }
        }
        return 0;
    }
    
}
