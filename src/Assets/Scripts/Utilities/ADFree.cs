/*
 * Caches two child position tweens on wake and rewinds both to their start each time the object is
 * enabled.
 */
using UnityEngine;

public class ADFree : MonoBehaviour {

   private TweenPosition tween_1;
   private TweenPosition tween_2;

    void Awake()
    {
        tween_1 = transform.Find("ADFree_1").GetComponent<TweenPosition>();
        tween_2 = transform.Find("ADFree_2").GetComponent<TweenPosition>();
    }

    void OnEnable()
    {
        tween_1.ResetToBeginning();
        tween_2.ResetToBeginning();
    }
}
