// Stand-in for Unity's UnityEngine.HideInInspector (engine not available here): an editor attribute; the field stays serialized (Instantiate copies it), only hidden in the inspector.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}
