// Stand-in for NGUI's UITweener: the base of the tweens. It moves a factor between 0 (from) and 1 (to) over duration seconds
// of scaled time, after delay, and is enabled while it runs. At the end it stops and calls onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float delay;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float factor;
    private float direction = 1f;
    private float delayLeft;
    private bool played;

    // Applies the value at this point of the tween to the object.
    protected abstract void Sample(float factor);

    // A scene's tween waits to be played: the scene is blank, so no tween of it starts by itself.
    private void Awake()
    {
        if (!played)
            enabled = false;
    }

    private void Update()
    {
        Advance(Time.deltaTime);
    }

    private void Advance(float delta)
    {
        if (delayLeft > 0f)
        {
            delayLeft -= delta;
            if (delayLeft > 0f)
                return;
            delta = -delayLeft;
            delayLeft = 0f;
        }
        factor += direction * (duration > 0f ? delta / duration : 1f);
        bool done = direction > 0f ? factor >= 1f : factor <= 0f;
        if (done)
            factor = direction > 0f ? 1f : 0f;
        Sample(factor);
        if (done)
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    // Runs on from where the tween is, towards to (forward) or from; it takes effect at once.
    private void Play(bool forward)
    {
        direction = forward ? 1f : -1f;
        delayLeft = delay;
        played = true;
        enabled = true;
        Advance(0f);
    }

    // Back to from, applied at once; the next play waits its delay again.
    public void ResetToBeginning()
    {
        // The factor is always 0 here; NGUI resets to 1 when the tween was last played in reverse.
        factor = 0f;
        delayLeft = delay;
        Sample(factor);
    }

    public void SetOnFinished(EventDelegate del)
    {
        onFinished.Clear();
        onFinished.Add(del);
    }

    public void RemoveOnFinished(EventDelegate del)
    {
        onFinished.Remove(del);
    }
}
