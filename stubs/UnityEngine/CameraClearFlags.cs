// Stand-in for Unity's UnityEngine.CameraClearFlags (engine not available here): what a camera clears to.
namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }
}
