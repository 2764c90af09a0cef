/*
 * Shared task structs, enums and limits, and the parser that turns award strings into
 * TaskAwardData lists.
 */
using System.Collections.Generic;

public class TaskDefine {
	
	public struct TaskGoalData
	{
		public TaskGoalType goalType;
		public bool isItemTypeId;
		public int id;
		public int num;
	}
	
	public struct TaskLimitData
	{
		public TaskLimitType limitType;
		public int id;
		public int num;
	}
	
	public struct TaskAwardData
	{
		public TaskAward awardType;
		public int id;
		public int num;
	}
	
	/// <summary>
	/// Entries are separated by '|'. In each entry one character is dropped from each end, and the
	/// rest holds three space-separated integers: type, id and count. "(1 0 100)|(4 2 3)" gives
	/// Coin id 0 num 100 and Prop id 2 num 3.
	/// </summary>
	public static List<TaskAwardData> ParseTaskAwardDataFromString(string awardString)
	{
		if (string.IsNullOrEmpty (awardString)) {
			// Null or empty input returns null, not an empty list.
			return null;
		}
		
		List<TaskAwardData> list = new List<TaskAwardData>();
		TaskAwardData taskAwardData;
		
		string[] awards = awardString.Split(new char[] {'|'}, System.StringSplitOptions.RemoveEmptyEntries);
		
		if (awards != null) 
		{
			for(int i = 0;i < awards.Length; ++i)
			{
				string award = awards[i];
				
				if (string.IsNullOrEmpty(award)) 
				{
					continue;
				}
				
				// An entry of one character makes Substring throw.
				award = award.Substring(1, award.Length-2);
				
				string[] datas = award.Split(new char[] {' '}, System.StringSplitOptions.RemoveEmptyEntries);
				
				// Entries without exactly three parts are skipped. Parts that are not integers
				// throw.
				if (datas != null && datas.Length == 3) 
				{
					taskAwardData = new TaskAwardData();
					taskAwardData.awardType = (TaskAward)int.Parse(datas[0]);
					taskAwardData.id = int.Parse(datas[1]);
					taskAwardData.num = int.Parse(datas[2]);
					list.Add(taskAwardData);
				}
			}
		}
		
		return list;
	}
	
	public enum TaskAward
	{
		None = 0,
		Coin,
		Heart,
		RMB,
		Prop,
		Title,
		Max,
	}
	
	public enum TaskGoalType
	{
		None = 0,
		Collect,
		/// <summary>
		/// No member has value 2. Score through Max follow as 4 to 9.
		/// </summary>
		Distance = 3,
		Score,
		GameCount,
		PassLevel,
		UseProp,
		Purchase,
		Max,
	}
	
	public const int Max_Daily_Task_Times = 5;
	public const int Max_Task_Goal_Num = 3;
	
	public enum TaskLimitType
	{
		None = 0,
		ModeLimit,//模式限制
		OnceLimit,//单场限制
		TotalLimit,//总数限制
		RideLimit,//乘用限制
		TakeAlongLimit,//携带限制
		CharacterLimit,//角色限制
		TimeLimit,//时间统计
		TerminalLimit,//总点击
		PropTypeLimit,//道具类型限制
		Temperature,//体温
	}
	
	public enum TaskType 
	{
		None,
		Daily,
		Custom,
		Achivevement,
		Max,
	}
}
