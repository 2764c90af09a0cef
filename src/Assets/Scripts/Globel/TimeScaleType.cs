/*
 * Plain enum of time-scale states; Normal is the zero and default value.
 */
namespace Assets.Scripts.Globel
{
    /// <summary>
    /// 时间缩放状态:正常、加速、减速
    /// </summary>
    public enum TimeScaleType
    {
        Normal,
        Accel,
        Decel,
    }
}
