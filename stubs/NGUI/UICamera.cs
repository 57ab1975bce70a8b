// Stand-in for NGUI's UICamera: the object under the pointer, which the host sets.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static GameObject hoveredObject;
}
