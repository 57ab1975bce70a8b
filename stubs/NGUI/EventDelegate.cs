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

    // Runs the delegates of a list; one may change the list, and a delegate removed by an earlier one does not run.
    internal static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray())
            if (list.Contains(d) && d.callback != null)
                d.callback();
    }
}
