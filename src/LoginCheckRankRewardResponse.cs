/*
 * Response data for claiming a rank reward for a mission type: result code, ranking, currencies,
 * hp and the items granted.
 */
using System.Collections.Generic;
using Assets.Scripts.Config;

///领取通关排行响应帧
///============================================================================
public class LoginCheckRankRewardResponse
{
    public MissionType mission_type;
    public int result;
    public int ranking;
    public int silver;
    public int gold;
    public int hp;
	/// <summary>
	/// Starts as an empty list, so readers can iterate it even when no items were filled in.
	/// </summary>
	public List<Item> item = new List<Item>();
}
