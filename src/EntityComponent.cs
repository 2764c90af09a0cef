/*
 * Base class for entity behaviours that forwards event and property calls to the
 * EntityEventComponent and EntityPropertyContainer on the same GameObject. Both references are
 * resolved once in Awake, so those two components must already be attached when a subclass wakes.
 * If either is missing, only an error is logged and the later forwarding calls would throw
 * NullReferenceException. Subclasses that override Awake must call base.Awake before using any of
 * these methods, as EntityBaseComponent does.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 挂载在行为管理类上的组件的基类
/// 优势： 1>可以协调多个组件之间通讯
///        2>门面模式提供对外统一接口
/// </summary>
public class EntityComponent : MonoBehaviour
{
    /// <summary>
    /// 属性容器组件
    /// </summary>
    private EntityPropertyContainer m_EntityPropertyContainer = null;

    /// <summary>
    /// 事件通讯组件
    /// </summary>
    private EntityEventComponent m_EntityEventComponent = null;

    // 事件管理
    public void RegisterEvent(int eventID, UtilEventHandler handler)
    {
        m_EntityEventComponent.RegisterEvent(eventID, handler);
    }

    public void UnregisterEvent(int eventID, UtilEventHandler handler)
    {
        m_EntityEventComponent.UnregisterEvent(eventID, handler);
    }

    public void TriggerEvent(int eventID, object arg)
    {
        m_EntityEventComponent.TriggerEvent(eventID, arg);
    }

    // Entity属性修改
    public void SetProperty(string PropertyID, object value)
    {
        m_EntityPropertyContainer.SetProperty(PropertyID, value);
    }

    /// <summary>
    /// 属性修改
    /// </summary>
    public void SetAddProperty(string PropertyID, object value)
    {
        m_EntityPropertyContainer.SetAddProperty(PropertyID, value);
    }

    public UtilProperty GetProperty(string PropertyID)
    {
        return m_EntityPropertyContainer.GetProperty(PropertyID);
    }

    public object GetPropertyValue(string PropertyID)
    {
        return m_EntityPropertyContainer.GetPropertyValue(PropertyID);
    }

    /// <summary>
    /// 获取指定属性值
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="PropertyID"></param>
    /// <param name="defaultValue"></param>
    /// <returns></returns>
    public T GetValueT<T>(string PropertyID, T defaultValue)
    {
        return m_EntityPropertyContainer.GetValueT<T>(PropertyID, defaultValue);
    }

    /// <summary>
    /// 设置指定属性值
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="PropertyID"></param>
    /// <param name="value"></param>
    public void SetValueT<T>(string PropertyID, T value)
    {
        m_EntityPropertyContainer.SetValueT<T>(PropertyID, value);
    }

    /// <summary>
    /// 连接属性
    /// </summary>
    public bool ConnectProperty(string PropertyID, UtilPropertyOnValueChanged conn)
    {
        // The container's result is returned so callers can tell whether the connection was made.
        return m_EntityPropertyContainer.Connect(PropertyID, conn);
    }

    /// <summary>
    /// 取消连接属性
    /// </summary>
    public void DisconnectProperty(string PropertyID, UtilPropertyOnValueChanged conn)
    {
        m_EntityPropertyContainer.Disconnect(PropertyID, conn);
    }

    /// <summary>
    /// Property分组监视
    /// </summary>
    public UtilObserveGroup CreateObserveGroup(ICollection<string> properties, UtilObserveGroup.GroupChanged observor)
    {
        return m_EntityPropertyContainer.CreateObserveGroup(properties, observor);
    }

    public void RemoveObserveGroup(UtilObserveGroup group)
    {
        m_EntityPropertyContainer.RemoveObserveGroup(group);
    }

    public void RemoveObserveGroup(UtilObserveGroup.GroupChanged observor)
    {
        m_EntityPropertyContainer.RemoveObserveGroup(observor);
    }

    /// <summary>
    /// This is virtual so subclasses can extend initialization. GetComponent searches only this
    /// GameObject, not its children.
    /// </summary>
    public virtual void Awake()
    {
        // 注意：必须的组件先载入才能初始化本组件
        m_EntityPropertyContainer = gameObject.GetComponent<EntityPropertyContainer>();
        // A missing component is only logged; the field stays null and Awake carries on.
        if (null == m_EntityPropertyContainer)
        {
            Log.Error(" not found [ EntityPropertyContainer ] ");
        }

        // 注意：必须的组件先载入才能初始化本组件
        m_EntityEventComponent = gameObject.GetComponent<EntityEventComponent>();
        if (null == m_EntityEventComponent)
        {
            Log.Error(" not found [ EntityEventComponent ] ");
        }
    }
}
