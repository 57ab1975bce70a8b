// Stand-in for Unity 4's UnityEngine.Collider and BoxCollider: components with their own enabled flag; contacts come from the host.
namespace UnityEngine
{
    public class Collider : Component
    {
        public Collider()
        {
            enabled = true;
        }

        public bool enabled { get; set; }
        public bool isTrigger { get; set; }

        // Without shapes, a collider's bounds are the point where it stands.
        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            return transform.position;
        }
    }

    public class BoxCollider : Collider
    {
    }
}
