/// <summary>
/// 登录界面选择的账号平台;None为游客
/// </summary>
public enum Platform
{
    Platform_None,
    Platform_QQ,
    Platform_WeiXin,
    Platform_SYHD,
}
