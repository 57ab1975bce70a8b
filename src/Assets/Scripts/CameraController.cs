/*
 * Moves the main camera. While the entrance clip plays, LateUpdate only watches for the clip to
 * end and then raises E_EntranceFinish once. After that the camera keeps a fixed offset from a
 * follow point. The follow point is the first target, or in pattern 1 with a second target, the
 * midpoint of both. InitiatePattern_0_Data must set the first target before SetCameraPattern,
 * because the offset is measured from the follow point.
 */
using UnityEngine;

/// <summary>
/// 主摄像机控制：开场镜头动画，跟随角色
/// 模式0：跟随一个目标(玩家)  模式1：跟随玩家和对手的中点
/// </summary>
public class CameraController : MonoBehaviour
{
    /// <summary>
    /// 开场镜头动画结束
    /// </summary>
    public event Void_NoneHandler E_EntranceFinish;

    //开场镜头动画片段名
    private const string entranceAnimationName = "CameraEntrance";

    /// <summary>
    /// -1 means no pattern has been chosen yet, so LateUpdate does not move the camera until
    /// SetCameraPattern is called.
    /// </summary>
    private int pattern = -1;
    //模式0的目标(玩家)
    private Transform target_0;
    //模式1的第二个目标(对手)
    private Transform target_1;
    //摄像机与跟随点的偏移
    private Vector3 offset;
    //设置模式时摄像机的位置，角色重置时摄像机也回到这里
    private Vector3 originalPosition;
    private bool isEntrance;

    /// <summary>
    /// 初始化模式0：记录目标和摄像机相对目标的偏移
    /// </summary>
    /// <param name="target">跟随的目标</param>
    public void InitiatePattern_0_Data(Transform target)
    {
        target_0 = target;
        offset = transform.position - target_0.position;
        originalPosition = transform.position;
    }

    /// <summary>
    /// 设置摄像机模式
    /// </summary>
    /// <param name="pattern">0:跟随玩家 1:跟随玩家和对手的中点</param>
    /// <param name="target">模式1的对手，模式0时为null</param>
    public void SetCameraPattern(int pattern, Transform target)
    {
        this.pattern = pattern;
        target_1 = target;
        // Re-measuring the offset from the new follow point keeps the camera where it is at the
        // switch instead of letting it jump.
        offset = transform.position - FollowPoint();
        originalPosition = transform.position;
    }

    /// <summary>
    /// 摄像机回到设置模式时的位置(角色回到出生点时)
    /// </summary>
    public void ResetCameraPosition()
    {
        transform.position = originalPosition;
    }

    /// <summary>
    /// 播放开场镜头动画，结束后通知E_EntranceFinish
    /// </summary>
    public void StartCameraEntranceAnimation()
    {
        isEntrance = true;
        animation.Play(entranceAnimationName);
    }

    void LateUpdate()
    {
        if (isEntrance)
        {
            if (!animation.IsPlaying(entranceAnimationName))
            {
                isEntrance = false;
                if (E_EntranceFinish != null)
                {
                    E_EntranceFinish();
                }
            }
            // Following is skipped for the whole entrance, including the frame on which the clip
            // ends.
            return;
        }

        if (pattern >= 0 && target_0 != null)
        {
            transform.position = FollowPoint() + offset;
        }
    }

    //跟随点
    Vector3 FollowPoint()
    {
        if (pattern == 1 && target_1 != null)
        {
            // Example: targets at x 0 and x 4 give a follow point at x 2.
            return (target_0.position + target_1.position) / 2;
        }
        return target_0.position;
    }
}
