using System;
using System.Collections.Generic;

/// <summary>
/// Named events for plain classes and behaviours alike; used through Singleton&lt;EventManager&gt;.
/// Each handler receives the data passed to TriigerEvent.
/// </summary>
public class EventManager
{
    private Dictionary<string, Action<object>> mEvents = new Dictionary<string, Action<object>>();

    public void AttachEvent(string name, Action<object> handler)
    {
        Action<object> handlers;
        mEvents.TryGetValue(name, out handlers);
        mEvents[name] = handlers + handler;
    }

    public void DetachEvent(string name, Action<object> handler)
    {
        Action<object> handlers;
        if (mEvents.TryGetValue(name, out handlers))
        {
            mEvents[name] = handlers - handler;
        }
    }

    public void TriigerEvent(string name, object data)
    {
        Action<object> handlers;
        // The handlers are read before calling, so a handler that detaches itself is still safe.
        if (mEvents.TryGetValue(name, out handlers) && handlers != null)
        {
            handlers.Invoke(data);
        }
    }
}
