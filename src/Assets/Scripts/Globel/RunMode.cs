/*
 * Plain enum of four run modes; DefaultMode is the zero and default value.
 */
namespace Assets.Scripts.Globel
{
    /// <summary>
    /// 游戏运行模式:默认、菜单、商城、战斗
    /// </summary>
    public enum RunMode
    {
        DefaultMode,
        MenuMode,
        MarketMode,
        FightMode,
    }
}
