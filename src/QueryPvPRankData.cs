/// <summary>
/// Query parameters for a PvP rank lookup: time, distance and a token, all set through the
/// constructor.
/// </summary>
public class QueryPvPRankData
{
	public float time;
	public float distance;
	public string token;

	public QueryPvPRankData(float _t, float _dis, string _token)
	{
		time = _t;
		distance = _dis;
		token = _token;
	}
}
