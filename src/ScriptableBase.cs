/*
 * Base ScriptableObject whose LoadScriptable reports success for any path unless a subclass
 * overrides it.
 */
using UnityEngine;


public class ScriptableBase : ScriptableObject
{
    public virtual bool LoadScriptable(string path)
    {
        return true;
    }
}
