using UnityEngine;

public class EventBus
{
    public enum EventType
    {
        Kill
    };

    public System.Action<EventType, object> listeners;
}
