// Stand-in for Unity 4's UnityEngine.Physics, Ray, RaycastHit and LayerMask: there is no physics world, so a ray finds nothing but
// a touch's: a ray from a camera through the mouse, in a frame in which the host touched an object, hits that object's collider.
namespace UnityEngine
{
    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 origin { get; }
        public Vector3 direction { get; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; }
    }

    public struct LayerMask
    {
        public int value { get; set; }

        public static implicit operator LayerMask(int mask)
        {
            return new LayerMask { value = mask };
        }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            Collider collider = Input.touched != null ? Input.touched.GetComponent<Collider>() : null;
            if (collider == null || !collider.enabled)
                return false;
            foreach (Object found in Object.FindObjectsOfType(typeof(Camera)))
            {
                Ray ray = ((Camera)found).ScreenPointToRay(Input.mousePosition);
                if (ray.origin == origin && ray.direction == direction.normalized)
                {
                    hitInfo.collider = collider;
                    return true;
                }
            }
            return false;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }
}
