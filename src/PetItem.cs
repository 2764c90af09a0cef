/*
 * Pet record holding its id, its level and a total_times count.
 */
using UnityEngine;

class PetItem
{
	public int id;
	public int level;
	public int total_times;
}
