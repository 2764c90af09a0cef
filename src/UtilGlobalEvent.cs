/*
 * Provides an event table that maps integer event IDs to multicast handlers, plus observable
 * properties and groups of them. UtilGlobalEvent registers, removes and fires handlers by ID.
 * UtilProperty holds one value, runs its listeners when the value changes, and marks itself dirty
 * on its owner container. UtilObserveGroup fetches a fixed set of properties by name from such a
 * container and passes them to one callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class UtilGlobalEvent:TSingleton<UtilGlobalEvent>, UtilEventChannel
{
    private Dictionary<int, UtilEventHandler> m_Events;
    public UtilGlobalEvent()
	{
		m_Events = new Dictionary<int, UtilEventHandler>();
	}

	public void RegisterEvent(int eventID, UtilEventHandler handler)
	{
		UtilEventHandler evtHandler = null;
		m_Events.TryGetValue(eventID, out evtHandler);
		// Removing before adding keeps a handler registered at most once per ID, and a second
		// registration moves it to the end of the call order.
		if (evtHandler == null)
		{
			evtHandler = handler;
			m_Events[eventID] = evtHandler;
		}
		else
		{
			evtHandler -= handler;
			evtHandler += handler;
			m_Events[eventID] = evtHandler;
		}
	}

	public void UnregisterEvent(int eventID, UtilEventHandler handler)
	{
		UtilEventHandler evtHandler = null;
		m_Events.TryGetValue(eventID, out evtHandler);
		if (evtHandler != null)
		{
			// Removing the last handler leaves a null entry, which TriggerEvent treats as having
			// no handlers.
			evtHandler -= handler;
			m_Events[eventID] = evtHandler;
		}
	}

	public void ClearAllEvent()
	{
		m_Events.Clear();
	}
	//以上方法每次一个新的lambda都会消耗堆内存，尽量用固定的方法或Action来添加监听事件。同样将监听移除的方法可以用UnregisterEvent
	public void TriggerEvent(int eventID, object arg)
	{
		UtilEventHandler evtHandler = null;
		m_Events.TryGetValue(eventID, out evtHandler);
		if (evtHandler != null)
		{
			// Handlers run synchronously in the order they were added, and an exception in one
			// stops the rest.
			evtHandler( arg);
		}
	}



}

public class UtilProperty
{
    /// <summary>
    /// Starts as an empty lambda so EmitValueChanged can invoke it without a null check, and
    /// DisconnectAll puts a new empty one back.
    /// </summary>
    UtilPropertyOnValueChanged m_valueChanged = (string PropertyID, object oldValue, object newValue) => { };

    private string m_PropertyID;
    private object m_value;
    private IUtilPropertyContainer m_Owner;

    public UtilProperty(IUtilPropertyContainer owner, string id, object value)
    {
        m_PropertyID = id;
        m_value = value;
        m_Owner = owner;
    }

    public string PropertyID
    {
        get
        {
            return m_PropertyID;
        }
    }

    public object Value
    {
        get
        {
            return m_value;
        }
        set
        {
            // The current value must not be null when the setter runs, since Equals is called on
            // it. Setting an equal value does nothing, so no listener runs and the owner is not
            // marked dirty.
            if (!m_value.Equals(value))
            {
                object oldValue = m_value;
                m_value = value;
                EmitValueChanged(oldValue);
            }
        }
    }

    public T GetT<T>()
    {
        // For a boxed value type the cast must match the stored type exactly, or
        // InvalidCastException is thrown.
        return (T)m_value;
    }

    public void Connect(UtilPropertyOnValueChanged conn)
    {
        /*-=是为了防止重复监听,这里的conn必须在调用处被保存起来调用时，如果传入的是同一个Action则Delegate会自动检测是同一个事件不会重复监听
         * 
         * （如果传进去的是lambada表达式 那每次都是一个新的Action,也会导致重复添加监听。应该尽量减少用lambda）
         *  为了避免不在类里此函数的lambda并不会被保存起来 所以正常使用的情况下-=是一定能清除之前全部lambda方法的
         *  如果是lambda只会卸载当前lambda对应的方法
         * */
        m_valueChanged -= conn;
        m_valueChanged += conn;
    }

    public void Disconnect(UtilPropertyOnValueChanged conn)
    {
        m_valueChanged -= conn;
    }

    public void DisconnectAll()
    {
        m_valueChanged = (string PropertyID, object oldValue, object newValue) => { };
    }

    /// <summary>
    /// Marks the property dirty on its owner without changing the value or calling any listener.
    /// </summary>
    public void ForceSetDirty()
    {
        if (m_Owner != null)
        {
            m_Owner._AddDirtyProperty(this);
        }
    }

    /// <summary>
    /// The owner is marked dirty before the listeners run, and the listeners receive the ID, the
    /// old value and the new value.
    /// </summary>
    void EmitValueChanged(object oldValue)
    {
        if (m_Owner != null)
        {
            m_Owner._AddDirtyProperty(this);
        }
        m_valueChanged(m_PropertyID, oldValue, m_value);
    }
}

public class UtilObserveGroup
{
    public delegate void GroupChanged(ICollection<UtilProperty> properties);

    List<string> m_ObserveProperties = new List<string>();
    GroupChanged m_GroupChanged;
    private IUtilPropertyContainer m_Owner;

   public UtilObserveGroup(ICollection<string> properties, GroupChanged conn, IUtilPropertyContainer owner)
    {
        // The names are copied, so later changes to the passed collection do not affect the group.
        m_ObserveProperties.AddRange(properties);
        m_GroupChanged = conn;
        m_Owner = owner;
    }

    public List<string> ObserveProperties
    {
        get
        {
            return m_ObserveProperties;
        }
    }

    public GroupChanged Observor
    {
        get
        {
            return m_GroupChanged;
        }
    }

    /// <summary>
    /// Does nothing when there is no owner, no name or no callback. Names for which the owner
    /// returns null are left out, so the callback may receive an empty list.
    /// </summary>
    public void Emit()
    {
        if (m_Owner == null || m_ObserveProperties.Count == 0 || m_GroupChanged == null)
        {
            return;
        }

        List<UtilProperty> properties = new List<UtilProperty>();
        foreach (var item in m_ObserveProperties)
        {
            UtilProperty pro = m_Owner.GetProperty(item);
            if (pro != null)
            {
                properties.Add(pro);
            }
        }
        m_GroupChanged(properties);
    }
}
