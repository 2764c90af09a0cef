/*
 * PvP reward entry for one player: result, player uin, ranking, time taken and gold.
 */
using UnityEngine;

public class PVPRewardItem
{
    public int result;
    public uint uin;
    public int ranking;
    public int cost_time;
    public int gold;
}
