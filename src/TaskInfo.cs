/*
 * Task record: a task_id plus collections and target counts, kept in two lists that start empty.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Config;

class TaskInfo
{
	public int task_id;
	public List<Collection> collection = new List<Collection>(); 
	public List<int> target_count = new List<int>();
}
