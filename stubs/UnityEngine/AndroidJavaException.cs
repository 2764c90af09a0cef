// Stand-in for Unity's UnityEngine.AndroidJavaException (engine not available here): a Java exception
// thrown by a called Java (here: stand-in) method.
using System;

namespace UnityEngine
{
    public sealed class AndroidJavaException : Exception
    {
        internal AndroidJavaException(string message) : base(message) { }
    }
}
