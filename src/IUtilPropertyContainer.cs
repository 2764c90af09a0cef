/// <summary>
/// 属性容器:UtilProperty通过它查找属性、登记脏属性
/// </summary>
public interface IUtilPropertyContainer
{
    UtilProperty GetProperty(string PropertyID);
    /// <summary>
    /// A UtilProperty reports itself as dirty to its container through this method.
    /// </summary>
    void _AddDirtyProperty(UtilProperty property);
}
