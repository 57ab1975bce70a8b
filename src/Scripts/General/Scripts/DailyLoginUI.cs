/*
 * Shows a seven-day login reward panel and adds that day's gold or diamonds when the receive
 * button is pressed. Platform.GetBonusCount drives the panel: a day index means a reward is
 * waiting and enables the button, while -1 disables it. After a claim, animationIndex marks the
 * claimed day so the next grid refresh plays its animation once. The grids are built lazily on the
 * first show, while the button callbacks are registered in Awake.
 */
using UnityEngine;

public class DailyLoginUI : MonoBehaviour
{
#region 内部类
    /// <summary>
    /// One day's tile, with a choice sprite and a mask sprite that GridStateUpdate shows for
    /// earlier and later days respectively.
    /// </summary>
    private class DailyGrid{
        private GameObject choiceObj ;
        private GameObject maskObj;
        private TweenScale tweenScale;

        public DailyGrid(Transform targetTrans) { 
            choiceObj = targetTrans.Find("Choice_Sprite").gameObject;
            maskObj = targetTrans.Find("Mask_Sprite").gameObject;
            tweenScale = choiceObj.GetComponent<TweenScale>();
        }

        public void ChoiceAnimationShow() { 
            choiceObj.SetActiveRecursively(true);
            tweenScale.PlayForward();
        }
        
        /// <summary>
        /// State 0 shows only the mask, 1 shows neither sprite, and 2 shows only the choice sprite;
        /// other values change nothing.
        /// </summary>
        public void ChangeGridState(int state) {
            switch (state) {
                case 0:
                    choiceObj.active = false;
                    maskObj.active = true;
                    break;
                case 1:
                    choiceObj.active = false;
                    maskObj.active = false;
                    break;
                case 2:
                    choiceObj.active = true;
                    maskObj.active = false;
                    break;
            }
        }
    }
#endregion

#region 内部属性
    private DailyGrid[] dailyGrids;
    private UISprite RecieveBtnSprite;
    private bool hasInitiateData;
    private TweenScale tween;
    private int bonusIndex;

    /// <summary>
    /// currencyValue and currencyType are parallel arrays indexed by day 0 to 6; day 2, for
    /// example, gives 500 of type 1.
    /// </summary>
    private int[] currencyValue = new int[]{200,20,500,800,30,1200,40};
    private int[] currencyType = new int[]{1,2,1,1,2,1,2}; // 1 代表 gold 2代表diamond
    /// <summary>
    /// -1 means no animation is pending; any other value is the day to animate once on the next
    /// grid refresh.
    /// </summary>
    private int animationIndex = -1;
#endregion

#region 事件
    public event Void_NoneHandler E_CLosePanel;
#endregion

#region unity method
    void Awake() { 
        RegisterAllOfButtonMethod();
    }
#endregion

#region 公共方法
    public void DailyLoginPanelShow(bool isShow) {
        if (isShow) {
            // Built here rather than in Awake, so the grids exist before the refresh below.
            if (!hasInitiateData) { 
                InitiateData();
            }
            gameObject.SetActiveRecursively(true);
            GridStateUpdate();
            UpdateRecieveButtonState();

            BackListener.PushBackMethod(new Void_NoneHandler(() => { 
                DailyLoginPanelShow(false);
            }));

            tween.ResetToBeginning();
            tween.PlayForward();
        } else {
            gameObject.SetActiveRecursively(false);
            // E_CLosePanel fires on every hide, whether from back input or from the close button.
            E_CLosePanel();
        }
    }

    public void DailyLoginClose(GameObject button) {
        // A non-null button means the close button was tapped, so the back handler pushed on show
        // is popped here; back input calls DailyLoginPanelShow(false) directly and never reaches
        // this.
        if (button != null) {
            BackListener.RemoveTopMethod();
        }
        DailyLoginPanelShow(false);
    }

#endregion

#region 更新的辅助方法
    private void RecieveButtonStateSet(bool canClick) {
        if (canClick) {
            RecieveBtnSprite.spriteName = "button1";
            // Disabling the collider, not just swapping the sprite, is what stops further clicks.
            RecieveBtnSprite.collider.enabled=true;
        } else {
            RecieveBtnSprite.spriteName = "button2";
            RecieveBtnSprite.collider.enabled=false;
        }
    }

    private void RecieveButtonMethod(GameObject button) {
        // GetBonusCount is used as an index into the reward tables, which relies on the button's
        // collider being disabled whenever it returns -1.
        int bonusCount = Platform.GetBonusCount();
        animationIndex = bonusCount;
        if (currencyType[bonusCount] == 1) {
            PlayerPrefsManager.Gold += currencyValue[bonusCount];
            MonoSingleton<AudioManager>.Instance.PlaySoundEffect("Gold");
        } else if (currencyType[bonusCount] == 2) {
            PlayerPrefsManager.Diamond += currencyValue[bonusCount];
            MonoSingleton<AudioManager>.Instance.PlaySoundEffect("Gold");
        }
        Platform.SetBonusCount();
        // Refreshing after SetBonusCount lets the button and grids reflect the recorded claim, and
        // animationIndex set above makes the claimed day animate.
        UpdateRecieveButtonState();
        GridStateUpdate();
    }
#endregion

#region 更新tips信息
    private void UpdateRecieveButtonState() {
        if (Platform.GetBonusCount() == -1) {
            RecieveButtonStateSet(false);
        } else {
            RecieveButtonStateSet(true);
        }
    }

    private void GridStateUpdate() { 
        bonusIndex = Platform.GetBonusCount();
        if (bonusIndex == -1) {
            for (int i = 0; i < dailyGrids.Length; i++) {
                // GetBonusAlreadyGot is wrapped to a weekday index (9 gives 2), and days up to and
                // including that index show the choice sprite, while later days are masked.
                bonusIndex = Platform.GetBonusAlreadyGot() % 7;
                if (animationIndex == i) {
                    dailyGrids[i].ChangeGridState(1);
                    dailyGrids[i].ChoiceAnimationShow();
                    animationIndex = -1;
                } else if (i <= bonusIndex) {
                    dailyGrids[i].ChangeGridState(2);
                } else {
                    dailyGrids[i].ChangeGridState(0);
                }
            }
        } else {
            for (int i = 0; i < dailyGrids.Length; i++) { 
                if (animationIndex == i) {
                    dailyGrids[i].ChangeGridState(1);
                    dailyGrids[i].ChoiceAnimationShow();
                    animationIndex = -1;
                } else if (i < bonusIndex) {
                    dailyGrids[i].ChangeGridState(2);
                } else if (i == bonusIndex) {
                    dailyGrids[i].ChangeGridState(1);
                } else {
                    dailyGrids[i].ChangeGridState(0);
                }
            }
        }
    }
#endregion

#region 按钮注册方法
    private void RegisterAllOfButtonMethod() {
        UIEventListener.Get(transform.Find("Close_Button").gameObject).onClick += DailyLoginClose;
        UIEventListener.Get(transform.Find("Receive_Button").gameObject).onClick += RecieveButtonMethod;
    }
#endregion

#region 初始化数据
    private void InitiateData() {
        RecieveBtnSprite = transform.Find("Receive_Button").GetComponent<UISprite>();
        dailyGrids = new DailyGrid[7];
        for (int i = 0; i < dailyGrids.Length; i++) { 
            dailyGrids[i] = new DailyGrid(transform.Find("Day_" + (i+1)));
        }
        hasInitiateData = true;
        // The scale tween is on the parent, so showing the panel replays the parent container's
        // tween from its start.
        tween = transform.parent.GetComponent<TweenScale>();
    }
#endregion
}
