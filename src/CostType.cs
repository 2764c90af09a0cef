/// <summary>
/// 价格的货币类型,与配置表的cost_type一致:0是钻石,1是金币,2是人民币
/// </summary>
public enum CostType
{
    DIAMONDS = 0,
    Gold = 1,
    RMB = 2,
}
