// Stand-in for Unity's UnityEngine.RequireComponent (engine not available here): AddComponent of a class carrying it first adds the components it names, if missing.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type0;

        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
