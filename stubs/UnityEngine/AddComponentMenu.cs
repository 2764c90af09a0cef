// Stand-in for Unity's UnityEngine.AddComponentMenu (engine not available here): an editor
// attribute naming a component's menu entry; no effect in the player.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { componentMenu = menuName; }

        public string componentMenu { get; private set; }
    }
}
