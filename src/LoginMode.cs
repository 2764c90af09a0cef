/// <summary>
/// 登录方式:正式玩家或游客
/// </summary>
public enum LoginMode
{
    Player,
    Visitor,
}
