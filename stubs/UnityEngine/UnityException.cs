// Stand-in for Unity's UnityEngine.UnityException (engine not available here): the exception the
// engine throws for misuse, e.g. a child index out of range.
using System;

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }
}
