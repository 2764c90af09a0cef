/// <summary>
/// Data row for an attack prop: ID, name, description, item ID, type, force, refresh weight and
/// refresh distance.
/// </summary>
public class AttackPropConfig 
{
	public int		            id;
	public string               name;
	public string               description;
    public int                  itemid;
    public int                  attackPropType;
    public int                  attackForce;
    public float                refreshWeight;
    public float                refreshDistance;

}
