// Stand-in for iTween's iTweenPath (the iTween plug-in is not available here): a named list of path
// nodes placed in a scene or prefab; enabled paths are found by name (any case) with GetPath.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    public static Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();

    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>();

    void OnEnable()
    {
        if (!string.IsNullOrEmpty(pathName)) paths[pathName.ToLowerInvariant()] = this;
    }

    void OnDisable()
    {
        iTweenPath p;
        if (!string.IsNullOrEmpty(pathName) && paths.TryGetValue(pathName.ToLowerInvariant(), out p) && p == this)
            paths.Remove(pathName.ToLowerInvariant());
    }

    /// <summary>The nodes of the enabled path with that name, or null.</summary>
    public static Vector3[] GetPath(string requestedName)
    {
        iTweenPath p;
        if (requestedName != null && paths.TryGetValue(requestedName.ToLowerInvariant(), out p) && p != null)
            return p.nodes.ToArray();
        Debug.Log("No path with that name (" + requestedName + ") exists!");
        return null;
    }
}
