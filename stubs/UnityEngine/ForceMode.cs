// Stand-in for Unity's UnityEngine.ForceMode (engine not available here): how Rigidbody.AddForce applies a force.
namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        Acceleration = 5
    }
}
