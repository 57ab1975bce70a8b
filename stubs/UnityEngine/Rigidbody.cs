// Stand-in for Unity 4's UnityEngine.Rigidbody: kept state only, nothing is simulated.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }
    }
}
