/*
 * Sets both newbie guide flags in PlayerPrefsManager to false whenever this component awakes.
 */
using UnityEngine;

public class ReviewResetData : MonoBehaviour
{
    public ReviewResetData()
    {
    }
    public void Awake()
    {
        PlayerPrefsManager.NewbieGuide_1 = false;
        PlayerPrefsManager.NewbieGuide_2 = false;
    }
}
