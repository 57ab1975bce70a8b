/*
 * Moves the camera in a straight line, over moveTime seconds, to the skill show point or back to
 * its Awake position. CameraMoveStart sets the path and Update steps along it each frame.
 */
using UnityEngine;

namespace Equip
{
    /// <summary>
    /// 裝備室的鏡頭：技能展示時移到展示點，展示完回到原位
    /// </summary>
    public class EquipmentCameraController : MonoBehaviour
    {
        //技能展示時鏡頭的位置
        [SerializeField]
        private Transform skillShowPoint;
        //移動的時間
        [SerializeField]
        private float moveTime = 0.5f;

        private Vector3 orignPos;
        private Vector3 fromPos;
        private Vector3 toPos;
        private float moveTimer;
        private bool isMoving = false;

        private void Awake()
        {
            orignPos = transform.position;
        }

        //鏡頭開始移動_true:移到技能展示點 false:回到原位
        public void CameraMoveStart(bool isSkillShow)
        {
            // Starting from the current position lets a move reverse midway without a jump.
            fromPos = transform.position;
            toPos = isSkillShow ? skillShowPoint.position : orignPos;
            moveTimer = 0f;
            isMoving = true;
        }

        private void Update()
        {
            if (!isMoving)
                return;

            moveTimer += Time.deltaTime;
            // The value is clamped, so with moveTime 0.5 a frame at 0.6 s lands exactly on toPos
            // and ends the move.
            float t = Mathf.Clamp01(moveTimer / moveTime);
            transform.position = Vector3.Lerp(fromPos, toPos, t);

            if (t >= 1f)
                isMoving = false;
        }
    }
}
