/*
 * Countdown component that starts paused. SetLength arms it, TimeStart and TimePause toggle it,
 * and Update raises E_TimeChange whenever the whole-second remaining value changes.
 */
using UnityEngine;

public class MyTimer : MonoBehaviour
{
    public delegate void TimeHandler(int remainingTime); 

    private float totalTime;
    private float timeLength;
    private int lastTimeValue;
    private bool isPause = true;
    public event TimeHandler E_TimeChange;

    public int UseTime
    {
        get
        {
            return (int)totalTime - RemainingTime;
        }
    }

    public int RemainingTime
    {
        get
        {
            if (timeLength < 0f) return 0;
            // Truncates: 9.7 s left reads as 9, and anything below 0 reads as 0. So with a 60 s
            // length and 45 s left, UseTime is 15.
            return (int)timeLength;
        }
    }

    public void TimeStart()
    {
        isPause = false;
    }

    public void TimePause()
    {
        isPause = true;
    }

    public void SetLength(float time)
    {
        totalTime = time;
        timeLength = time;
        lastTimeValue = RemainingTime;
    }

    void Update()
    {
        if (timeLength < 0f || isPause) return;
        timeLength -= Time.deltaTime;
        if (lastTimeValue != RemainingTime)
        {
            lastTimeValue = RemainingTime;
            if (E_TimeChange != null) E_TimeChange(lastTimeValue);
        }
    }

}
