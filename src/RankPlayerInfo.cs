/*
 * Short rank entry for one player: identity, level, score, pet, gender, rank and a curPlayer flag.
 */
using UnityEngine;
using Assets.Scripts.Config;

//简略信息
public class RankPlayerInfo
{
    public ulong uin;
	public int roleId;
	public string name;
	public int level;
	public int scroe;
	public int petid;
	public int petlevel;
	public int gender;
	public int rank;
	public bool curPlayer;
};
