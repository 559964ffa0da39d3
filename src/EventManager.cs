using UnityEngine.Events;
using System.Collections.Generic;

/// <summary>
/// Named events that the game's parts raise and listen to, without references to each other.
/// </summary>
public static class EventManager {

    static Dictionary<string, UnityEvent> eventDictionary = new Dictionary<string, UnityEvent>();

    public static void StartListening(string eventName, UnityAction listener) {
        UnityEvent thisEvent;
        if (!eventDictionary.TryGetValue(eventName, out thisEvent)) {
            thisEvent = new UnityEvent();
            eventDictionary.Add(eventName, thisEvent);
        }
        thisEvent.AddListener(listener);
    }

    public static void StopListening(string eventName, UnityAction listener) {
        UnityEvent thisEvent;
        if (eventDictionary.TryGetValue(eventName, out thisEvent))
            thisEvent.RemoveListener(listener);
    }

    /// <summary>
    /// A listener may stop listening while the event runs.
    /// </summary>
    public static void TriggerEvent(string eventName) {
        UnityEvent thisEvent;
        if (eventDictionary.TryGetValue(eventName, out thisEvent))
            thisEvent.Invoke();
    }
}
