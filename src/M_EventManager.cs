using System.Collections.Generic;
using UnityEngine;
using ZennoVia.EnumList;
using ZennoVia.EventManager;

/// <summary>
/// Event hub the scripts talk through: listeners are kept per event type and called in the order
/// they were added.
/// </summary>
public class M_EventManager : MonoBehaviour {
    public static M_EventManager Instance;

    private Dictionary<EVENT_TYPE, List<OnEvent>> listeners = new Dictionary<EVENT_TYPE, List<OnEvent>>();

    void Awake() {
        Instance = this;
    }

    public void AddListener(EVENT_TYPE eventType, OnEvent listener) {
        List<OnEvent> listenList;
        if (!listeners.TryGetValue(eventType, out listenList)) {
            listenList = new List<OnEvent>();
            listeners.Add(eventType, listenList);
        }
        listenList.Add(listener);
    }

    public void PostNotification(EVENT_TYPE eventType, Component sender, object param = null) {
        List<OnEvent> listenList;
        if (!listeners.TryGetValue(eventType, out listenList)) {
            return;
        }
        // Indexed, so a listener added while posting does not break the walk.
        for (int i = 0; i < listenList.Count; ++i) {
            listenList[i](eventType, sender, param);
        }
    }
}
