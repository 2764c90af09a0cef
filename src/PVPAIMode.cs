/// <summary>
/// PvP对手模式,由服务器登录检查的"model"字段给出。
/// Computer是电脑AI,TruePerson是真人,NightMare是噩梦难度,AIInfo向服务器取电脑对手信息
/// </summary>
public enum PVPAIMode
{
    /// <summary>
    /// Each number is what the server's "model" field carries, so renumbering breaks the mapping.
    /// </summary>
    Computer = 0,
    TruePerson = 1,
    NightMare = 2,
    AIInfo = 3,
}
