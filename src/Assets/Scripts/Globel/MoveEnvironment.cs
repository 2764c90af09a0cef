/*
 * Plain enum with two values that tell apart movement in 2D and in 3D.
 */
namespace Assets.Scripts.Globel
{
    /// <summary>
    /// 运动场景:2D横版或3D
    /// </summary>
    public enum MoveEnvironment
    {
        MoveIn2D,
        MoveIn3D,
    }
}
