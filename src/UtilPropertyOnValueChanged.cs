/// <summary>
/// 属性值改变的通知
/// </summary>
public delegate void UtilPropertyOnValueChanged(string PropertyID, object oldValue, object newValue);
