// Stand-in for Unity's UnityEngine.SerializeField (engine not available here): marks a private field as serialized: Instantiate copies it and views may set it.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
