/// <summary>
/// 事件通道:按事件ID注册、注销、触发处理函数
/// </summary>
public interface UtilEventChannel
{
    void RegisterEvent(int eventID, UtilEventHandler handler);
    void UnregisterEvent(int eventID, UtilEventHandler handler);
    void ClearAllEvent();
    /// <summary>
    /// arg is typed object to match the single parameter UtilEventHandler takes.
    /// </summary>
    void TriggerEvent(int eventID, object arg);
}
