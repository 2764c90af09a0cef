/// <summary>
/// Definitions of the boss stage.
/// </summary>
class BossDefine
{
    /// <summary>
    /// How a boss attack changes a track block. The BossAttackType table weights them from 1
    /// (index 0 of transfromRoadWeight is Clif).
    /// </summary>
    public enum TrasformRoadType
    {
        None = 0,
        Clif = 1,       // 断崖
        UpDiff = 2,     // 升起
        DownDiff = 3    // 下沉
    }

    /// <summary>
    /// BossAttackType table attackType.
    /// </summary>
    public enum BossAttackType
    {
        None = 0,
        ThrowItem = 1,      // 投掷物品
        TransformRoad = 2   // 改变道路
    }
}
