/// <summary>
/// 资源类型;数值是ResourceDatabase.ResTypeDir的下标
/// </summary>
public enum ResType
{
    Invalid = -1,
    Prefab_UI = 0,
    Audio = 1,
}
