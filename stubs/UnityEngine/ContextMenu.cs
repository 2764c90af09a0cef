// Stand-in for Unity's UnityEngine.ContextMenu (engine not available here): an editor attribute
// adding a method to the inspector's context menu; no effect in the player.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string name) { menuItem = name; }

        public string menuItem { get; private set; }
    }
}
