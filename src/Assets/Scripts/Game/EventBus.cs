/*
 * Holds one listener delegate; Kill, ZOMBIE_DIE and KILL_CHARACTER are the same value.
 */
using UnityEngine;

public class EventBus
{
    public enum EventType
    {
        Kill,
        ZOMBIE_DIE = Kill,
        KILL_CHARACTER = Kill
    };

    public System.Action<EventType, object> listeners;
}
