// Stand-in for Unity's UnityEngine.TrackedReference (engine not available here): the base of
// engine-owned handles such as AnimationState; two handles are equal when they are the same object.
namespace UnityEngine
{
    public class TrackedReference
    {
        public static bool operator ==(TrackedReference x, TrackedReference y) { return ReferenceEquals(x, y); }

        public static bool operator !=(TrackedReference x, TrackedReference y) { return !ReferenceEquals(x, y); }

        public override bool Equals(object o) { return ReferenceEquals(this, o); }

        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
    }
}
