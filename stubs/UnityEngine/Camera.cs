// Stand-in for Unity 4's UnityEngine.Camera: the main camera lookup and a fixed 60-degree perspective projection over the whole screen.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// Every projection below uses this fixed vertical angle over the whole screen and ignores
        /// rect and orthographicSize, whereas Unity's fieldOfView is settable and Unity honours the
        /// pixel rect and orthographic mode.
        /// </summary>
        private const float FieldOfView = 60f;

        public Camera()
        {
            rect = new Rect(0f, 0f, 1f, 1f);
            orthographicSize = 5f;
        }

        public Rect rect { get; set; }
        public float orthographicSize { get; set; }

        // The first enabled camera on an active object tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (Object found in FindObjectsOfType(typeof(Camera)))
                {
                    Camera camera = (Camera)found;
                    if (camera.CompareTag("MainCamera"))
                        return camera;
                }
                return null;
            }
        }

        // Pixels per unit of depth-scaled distance.
        private static float Focal
        {
            get { return Screen.height / 2f / Mathf.Tan(FieldOfView / 2f * Mathf.Deg2Rad); }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(Screen.width / 2f + local.x * Focal / local.z, Screen.height / 2f + local.y * Focal / local.z, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 local = new Vector3((position.x - 0.5f) * Screen.width / Focal, (position.y - 0.5f) * Screen.height / Focal, 1f) * position.z;
            return transform.position + transform.rotation * local;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 local = new Vector3((position.x - Screen.width / 2f) / Focal, (position.y - Screen.height / 2f) / Focal, 1f);
            return new Ray(transform.position, transform.rotation * local);
        }
    }
}
