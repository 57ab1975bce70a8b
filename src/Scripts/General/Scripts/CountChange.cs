using UnityEngine;

public class CountChange : MonoBehaviour {

#region 属性
    private int currentValue;
    private int targetValue;
    private bool isValueChange;
    private UILabel target;
    private float increment;

    public int CurrentValue {
        get { return currentValue; }
    }
#endregion

#region 公共方法
    public void SetTargetValue(int current,int target){
        this.targetValue = target;
        this.currentValue = current;
        int temp = target-currentValue;
        int times = 1;
        if (temp < 1000) { 
            times = 1;
        } else if (temp < 5000) {
            times = 2;
        } else {
            times = 3;
        }
        increment = (float)temp / (float)times;
        this.isValueChange=true;
    }
#endregion

#region unity method
    void Awake() { 
        target = GetComponent<UILabel>();
        
    }

    void Update() { 
        if (isValueChange) {
            int currentIncrement = Mathf.CeilToInt(increment * Time.deltaTime); ;
            if (currentValue+currentIncrement < targetValue){
                currentValue+=currentIncrement;
                target.text = currentValue.ToString();
            } else { 
                currentValue = targetValue;
                target.text = currentValue.ToString();
                isValueChange = false;
            }
        }
    }
#endregion
}
