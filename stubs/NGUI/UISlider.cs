// Stand-in for NGUI's UISlider: the game keeps references to sliders but reads or sets nothing on them.
using UnityEngine;

public class UISlider : MonoBehaviour
{
}
