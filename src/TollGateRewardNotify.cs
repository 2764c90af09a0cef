/*
 * Stage reward message: result, mission, score, silver, gold, stars, pet bonus silver, and an item
 * list that is empty by default.
 */
using System.Collections.Generic;

class TollGateRewardNotify
{
	public int result;
	public int mission_id;
	public int score;
	public int silver;
	public int gold;
	public int star;
	public int petaddsilver;
	public List<Item> itemlist = new List<Item>();
}
