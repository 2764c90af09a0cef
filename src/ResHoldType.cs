/// <summary>
/// 资源的持有方式:Hold一直保留,Temp在最后一次使用30秒后回收,Discard下次回收时释放
/// </summary>
public enum ResHoldType
{
    Hold,
    Temp,
    Discard,
}
