/// <summary>
/// Plain data class with an id, a name and a description.
/// </summary>
public class PlayerGiftIDConfig
{
    public int id;
    public string name;
    public string description;
}
