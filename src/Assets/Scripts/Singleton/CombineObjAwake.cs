/*
 * Statically batches this object's hierarchy once, when it wakes.
 */
using UnityEngine;

public class CombineObjAwake : MonoBehaviour
{
    void Awake()
    {
        StaticBatchingUtility.Combine(gameObject);
    }

}
