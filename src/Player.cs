/*
 * Player record with an id, a state value and a level.
 */
using UnityEngine;

class Player
{
	public int playerid;
	public int playerstate;
	public int level;
}
