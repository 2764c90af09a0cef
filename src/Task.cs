/*
 * Runtime state of one task. Init loads the task config by id and must succeed before the count
 * properties are read. TargetCount is read from the config once and cached. CollectCount hides
 * partial progress for tasks with a once or time limit, and Progress is collected divided by
 * target.
 */
using System.Collections.Generic;

/// <summary>
/// 任务实例类
/// </summary>
class Task
{
	public class TaskServerData 
	{
		public List<Collection> collections;
		public int count;
	}
	
	public List<TaskDefine.TaskGoalData> ServerDataList { get { return serverDataList; } }
	private List<TaskDefine.TaskGoalData> serverDataList;
	
	public TaskInfo ServerData { get { return serverData; } }
	private TaskInfo serverData;
	
	public Assets.Scripts.Config.TaskConfig LocalData 
	{ 
		get { return localData; }
		set 
		{
			if (value != localData) 
			{
				localData = value;
			}
		}
	}
	private Assets.Scripts.Config.TaskConfig localData;
	
	public int TargetCount 
	{ 
		get 
		{
			// -1 means the target is not loaded yet. Once cached, it is not refreshed when
			// LocalData changes.
			if (targetCount == -1) 
			{
				targetCount = localData.GetTargetCount();
			}
			return targetCount;
		}
	}
	private int targetCount = -1;
	
	public int CollectCount
	{ 
		get 
		{
			var limitDatas = localData.GetTaskGoalLimitList();
			
			foreach (TaskDefine.TaskLimitData data in limitDatas) 
			{
				// The first OnceLimit or TimeLimit entry decides the result. With a target of 10,
				// 7 collected reads as 0 and 12 reads as 12.
				if (data.limitType == TaskDefine.TaskLimitType.OnceLimit || data.limitType == TaskDefine.TaskLimitType.TimeLimit) 
				{
					if (collectCount >= TargetCount)
					{
						return collectCount;
					} 
					else 
					{
						return 0;
					}
				}
			}
			return collectCount;
		}
		set { collectCount = value; }
	}
	private int collectCount;
	
	public float Progress 
	{
		get
		{
			// Float division: 5 of 10 gives 0.5. A target of 0 gives Infinity, or NaN when nothing
			// is collected.
			progress = (float)this.CollectCount / (float)this.TargetCount;
			
			return progress;
		}
	}
	private float progress;
	
	public bool IsComplete 
	{ 
		get { return isComplete; }
		set 
		{
			if (value != isComplete) 
			{
				isComplete = value;
			}
		}
	}
	private bool isComplete = false;
	
	public int GetTaskType()
	{
		int reType = 0;
		if (localData != null) {
			reType = localData.taskType;
		}
		return reType;
	}
	
	/// <summary>
	/// Returns false when no config exists for the id. Resets isComplete but not the collected or
	/// cached target counts.
	/// </summary>
	public bool Init(int taskId)
	{
		localData = Assets.Scripts.Config.ConfigManager.GetTaskConfig (taskId);
		
		if (localData == null) {
			return false;
		}
		
		isComplete = false;
		
		return true;
	}
	
}
