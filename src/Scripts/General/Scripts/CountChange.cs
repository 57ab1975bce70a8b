/*
 * Animates a UILabel counting from a start value to a target integer over roughly one, two or
 * three seconds, depending on the size of the gap.
 */
using UnityEngine;

public class CountChange : MonoBehaviour {

#region 属性
    private int currentValue;
    private int targetValue;
    private bool isValueChange;
    private UILabel label;
    private float increment;

    public int CurrentValue {
        get { return currentValue; }
    }
#endregion

#region 公共方法
    public void SetTargetValue(int current,int target){
        this.targetValue = target;
        this.currentValue = current;
        int difference = target-currentValue;
        int times = 1;
        if (difference < 1000) { 
            times = 1;
        } else if (difference < 5000) {
            times = 2;
        } else {
            times = 3;
        }
        // increment is units per second: a gap of 3000 gives times 2 and 1500 per second, about 25
        // per frame at 60 fps.
        increment = (float)difference / (float)times;
        this.isValueChange=true;
    }
#endregion

#region unity method
    void Awake() { 
        label = GetComponent<UILabel>();
        
    }

    void Update() { 
        if (isValueChange) {
            // Rounding up keeps a positive step at 1 or more per frame; the last step snaps
            // exactly to the target, and a target below the start snaps straight to it at normal
            // frame times.
            int currentIncrement = Mathf.CeilToInt(increment * Time.deltaTime);
            if (currentValue+currentIncrement < targetValue){
                currentValue+=currentIncrement;
                label.text = currentValue.ToString();
            } else { 
                currentValue = targetValue;
                label.text = currentValue.ToString();
                isValueChange = false;
            }
        }
    }
#endregion
}
