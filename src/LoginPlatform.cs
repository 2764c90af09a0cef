/// <summary>
/// 登录所在的平台
/// </summary>
public enum LoginPlatform
{
    LOGIN_PLATFORM_ANDRIOD,
}
