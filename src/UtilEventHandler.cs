/// <summary>
/// 事件处理函数,arg是触发时带的参数
/// </summary>
public delegate void UtilEventHandler(object arg);
