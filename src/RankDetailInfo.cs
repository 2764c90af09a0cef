/*
 * Rank details for one player uin: mission count, endless distance and score, dish count and
 * avatar id.
 */
using UnityEngine;

class RankDetailInfo
{
	public int mission_num;
	public int endless_dis_num;
	public int endless_score;
	public int ns_dish_num;
	public int avatar_id;
	public ulong uin;
};
