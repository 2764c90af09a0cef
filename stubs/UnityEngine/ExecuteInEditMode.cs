// Stand-in for Unity's UnityEngine.ExecuteInEditMode (engine not available here): an editor attribute; it has no effect in the player.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
