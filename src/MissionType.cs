/// <summary>
/// 游戏模式。NULL表示未选择;其余从0开始,
/// 日志里的模式号是(int)模式+1,0留给不在游戏中。
/// </summary>
public enum MissionType
{
    NULL = -1,
    TRADITIONAL_TYPE = 0,   //传统大冒险(关卡)
    /// <summary>
    /// The following members count up from 0 in order, so inserting one shifts every later mode
    /// number.
    /// </summary>
    MISSION_TYPE,           //闯关模式
    LEVEL_TYPE,             //关卡选择
    ENDLESS_TYPE,           //无尽大冒险
    COOKING_TYPE,           //烹饪
    NS_TYPE,                //N选1(PvP)
}
