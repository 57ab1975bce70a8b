/*
 * Shows a sale popup offering one of two suit bundles. While neither suit is owned, it alternates
 * between them on a two-day cycle with a countdown. SalePanelShow picks the bundle through
 * SaleChoice from owned suits and the stored SaleData. Sale_1_Pop and Sale_2_Pop force one bundle
 * and hide the clock. Update refreshes the clock and flips the bundle when a period ends.
 * isSaleBlack decides both which bundle is visible and which product Buy bills.
 */
using System;
using UnityEngine;

public class SaleUI : MonoBehaviour {

    #region 成员

    /// <summary>
    /// True shows sale_1 and bills "sale_499"; false shows sale_2 and bills "sale_999".
    /// </summary>
    bool isSaleBlack;
    bool isShowClock;

    GameObject sale_1;
    GameObject sale_2;
    GameObject clock;
    UILabel timeLabel;
    TweenScale tween;
    /// <summary>
    /// End of the current two-day period, used as the countdown target.
    /// </summary>
    DateTime nextTime;

    #endregion

    #region 事件
    public event Void_NoneHandler E_CloseSalePanel;
    #endregion

    #region Mono

    private void Awake()
    {
        Init();
        RegisterBtnMethod();
    }

    private void Update()
    {
        RemainTimeControll();
    }

    #endregion

    #region 逻辑

    private void RemainTimeControll()
    {
        if (isShowClock)
        {
            TimeSpan span = nextTime.Subtract(DateTime.Now);
            // Days are folded into hours, so a span of 1 day 6 hours shows 30 rather than
            // wrapping.
            int hour = span.Hours + span.Days * 24;
            int min = span.Minutes;
            int sec = span.Seconds;
            string hourStr = hour > 9 ? hour.ToString() : "0" + hour.ToString();
            string minStr = min > 9 ? min.ToString() : "0" + min.ToString();
            string secStr = sec > 9 ? sec.ToString() : "0" + sec.ToString();
            timeLabel.text = string.Format("{0}:{1}:{2}", hourStr, minStr, secStr);
            // Once the period ends, the target moves two days on and the visible bundle flips.
            if (span.TotalSeconds <= 0)
            {
                nextTime = nextTime.AddDays(2);
                isSaleBlack = !isSaleBlack;
                sale_1.SetActiveRecursively(isSaleBlack);
                sale_2.SetActiveRecursively(!isSaleBlack);
            }
        }
    }

    //判断是哪个版本
    private void SaleChoice() {
        // A bundle is open while its suit is not owned: suit 2 pairs with sale_1 and suit 3 with
        // sale_2.
        bool isSaleBlackOpen = !PlayerPrefsManager.GetHaveSuit(2);
        bool isSaleSilverOpen = !PlayerPrefsManager.GetHaveSuit(3);

        if (isSaleBlackOpen && isSaleSilverOpen)
        {
            isShowClock = true;
            DateTime nextSaleTime = PlayerPrefsManager.SaleData;
            DateTime now = DateTime.Now;
            TimeSpan span = now.Subtract(nextSaleTime);
            // A stored start in the future is reset to 19:00 yesterday and the choice is
            // recomputed. That time is in the past, so the recursion stops after one step.
            if (span.TotalMinutes < 0)
            {
                PlayerPrefsManager.SaleData = System.DateTime.Now.Date.AddHours(19).AddDays(-1);
                SaleChoice();
                return;
            }
            // Counts completed two-day periods; nextTime becomes the end of the current one.
            // Example: start day 0 at 19:00, now day 5 at 10:00. span.Days is 4, so days is 2 and
            // nextTime is start + 6 days. Since 2 is even, sale_1 is shown.
            int days = span.Days / 2;
            this.nextTime = nextSaleTime.AddDays(2 * (days + 1));
            if (days % 2 == 1)
                isSaleBlack = false;
            else
                isSaleBlack = true;

            // Only the other bundle is hidden; the chosen one stays as activated in SalePanelShow.
            if(isSaleBlack)
                sale_2.gameObject.SetActiveRecursively(false);
            else
                sale_1.gameObject.SetActiveRecursively(false); 
        }
        else if (isSaleBlackOpen && !isSaleSilverOpen) 
        {
            isSaleBlack = true;
            sale_2.gameObject.SetActiveRecursively(false);
            clock.SetActiveRecursively(false);
        }
        else
        {
            // This branch also covers both suits being owned; it then shows sale_2 without a
            // clock.
            isSaleBlack = false;
            sale_1.gameObject.SetActiveRecursively(false);
            clock.SetActiveRecursively(false);
        }
    }

    #endregion

    #region 公开方法

    public void SalePanelShow()
    {
        gameObject.SetActiveRecursively(true);
        tween.ResetToBeginning();
        tween.PlayForward();
        SaleChoice();
        // The back handler passes null, so CloseBtnMethod leaves the BackListener stack to the
        // back mechanism.
        BackListener.PushBackMethod(() => { CloseBtnMethod(null); });
    }
    /// <summary>
    /// 恶魔弹
    /// </summary>
    public void Sale_1_Pop() {
        gameObject.SetActiveRecursively(true);
        tween.ResetToBeginning();
        tween.PlayForward();
        // Turning the clock off stops the countdown and period flipping in Update.
        isShowClock = false;
        isSaleBlack = true;
        sale_2.gameObject.SetActiveRecursively(false);
        clock.SetActiveRecursively(false);
        BackListener.PushBackMethod(() => { CloseBtnMethod(null); });
    }

    /// <summary>
    /// 机器人弹
    /// </summary>
    public void Sale_2_Pop() {
        gameObject.SetActiveRecursively(true);
        tween.ResetToBeginning();
        tween.PlayForward();
        isShowClock = false;
        isSaleBlack = false;
        sale_1.gameObject.SetActiveRecursively(false);
        clock.SetActiveRecursively(false);
        BackListener.PushBackMethod(() => { CloseBtnMethod(null); });
    }   
    #endregion

    #region  按键相关

    void Init()
    {
        Transform saleTran = transform.Find("Sale_Popup");
        sale_1 = saleTran.Find("Sale_1").gameObject;
        sale_2 = saleTran.Find("Sale_2").gameObject;
        clock = saleTran.Find("Clock").gameObject;
        timeLabel = clock.transform.Find("Label").GetComponent<UILabel>();
        
        tween = GetComponent<TweenScale>();
    }
    void RegisterBtnMethod()
    {
        Transform saleTran = transform.Find("Sale_Popup");
        UIEventListener.Get(saleTran.Find("Close_Button").gameObject).onClick += CloseBtnMethod;
        UIEventListener.Get(saleTran.Find("Buy_Button").gameObject).onClick += BuyBtnMethod;
    }

    void BuyBtnMethod(GameObject button)
    {
        // Without network access a toast is shown and no billing starts.
        if (Platform.CheckNetworkAccess())
        {
            if (isSaleBlack)
                Platform.Billing("sale_499");
            else
                Platform.Billing("sale_999");
        }
        else
        {
            Platform.ToastNetCantUse();
        }

    }

    public void CloseBtnMethod(GameObject button)
    {
        gameObject.SetActiveRecursively(false);
        if (E_CloseSalePanel != null) E_CloseSalePanel();
        // Only a real button click removes the top BackListener entry; the back path passes null.
        if (button != null)
        {
            BackListener.RemoveTopMethod();
        }
    }
    #endregion
}
