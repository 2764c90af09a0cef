/// <summary>
/// Plain data class holding a single integer id.
/// </summary>
public class PlayerIDConfig
{
    public int id;
}
