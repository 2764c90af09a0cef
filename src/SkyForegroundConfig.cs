/// <summary>
/// Plain data class with id, name, description and resName.
/// </summary>
public class SkyForegroundConfig
{
    public int id;
    public string name;
    public string description;
    public string resName;
}
