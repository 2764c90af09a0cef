/*
 * Per-GameObject event channel that maps integer IDs to multicast handlers, which TriggerEvent
 * calls synchronously with one argument. All registrations are dropped when the GameObject is
 * destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 事件通讯组件
/// </summary>
public class EntityEventComponent : MonoBehaviour, UtilEventChannel
{
    // Event ID to Event Handle's Map
    private Dictionary<int, UtilEventHandler> m_Events = new Dictionary<int, UtilEventHandler>();

    public void RegisterEvent(int eventID, UtilEventHandler handler)
    {
        // Event's Handler existed?
        UtilEventHandler handlerTemplate = null;
        m_Events.TryGetValue(eventID, out handlerTemplate);
        if (handlerTemplate == null)
        {
            handlerTemplate = handler;
            m_Events[eventID] = handlerTemplate;
        }
        else
        {
            // Removing before adding stops a handler from being subscribed twice, so registering
            // the same delegate repeatedly still calls it once per trigger.
            handlerTemplate -= handler;
            handlerTemplate += handler;
            // modify event handler
            m_Events[eventID] = handlerTemplate;
        }
    }

    public void UnregisterEvent(int eventID, UtilEventHandler handler)
    {
        // Event's Handler existed?
        UtilEventHandler handlerTemplate = null;
        m_Events.TryGetValue(eventID, out handlerTemplate);
        if (handlerTemplate != null)
        {
            // If this removes the last handler, the entry stays with a null value, which
            // TriggerEvent treats like an absent ID.
            handlerTemplate -= handler;
            m_Events[eventID] = handlerTemplate;
        }
    }

    public void ClearAllEvent()
    {
        m_Events.Clear();
    }

    /// <summary>
    /// 事件处理
    /// </summary>
    /// <param name="eventID"></param>
    /// <param name="arg"></param>
    public void TriggerEvent(int eventID, object arg)
    {
        // Event's Handler existed?
        UtilEventHandler handlerTemplate = null;
        m_Events.TryGetValue(eventID, out handlerTemplate);
        if (handlerTemplate != null)
        {
            handlerTemplate(arg);
        }
    }

    private void OnDestroy()
    {
        ClearAllEvent();
    }
}
