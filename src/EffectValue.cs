/// <summary>
/// One effect of a prop, read from the Effect table (PropsStoreManager.GetEffectConfig); effectType
/// is the EffectEventManager event id it triggers, value the amount passed with it.
/// </summary>
public class EffectValue
{
    public int id;
    public string name;
    public string discribe;
    public int effectType;
    public float value;
}
