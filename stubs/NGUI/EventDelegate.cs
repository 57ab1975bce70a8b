// Stand-in for NGUI's EventDelegate: a callback kept in a list (onFinished, onChange) and run when the event happens.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback callback;

    public EventDelegate(Callback callback)
    {
        this.callback = callback;
    }

    // Runs the delegates that the list holds when the event happens; one may change the list for the next time.
    internal static void Execute(List<EventDelegate> list)
    {
        // A null list throws here, while NGUI's Execute does nothing for it.
        foreach (EventDelegate d in list.ToArray())
            if (d.callback != null)
                d.callback();
    }
}
