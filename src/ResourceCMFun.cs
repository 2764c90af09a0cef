/*
 * Loads prefabs, audio and textures. Outside asset-bundle mode it calls Resources.Load with the
 * path as given and ignores any resource name. In bundle mode it asks
 * ResourceManagerEx.LoadResources for "Resources/" plus the path plus an extension. Unloading
 * passes bundle names straight to ResourceManagerEx, one call per name for a list.
 */
using UnityEngine;
public class ResourceCMFun
{
    public static UnityEngine.Object GetPrefab(string prafabPathName, string resourceName)
    {
        if (ResourceManagerEx.Singleton().isAseetBundleMode == false)
            return UnityEngine.Resources.Load(prafabPathName);

        string pathName = "Resources/" + prafabPathName + ".prefab";
        var result = ResourceManagerEx.Singleton().LoadResources(pathName, resourceName);
        return result;
    }

    public static UnityEngine.Object GetPrefab(string pathLikeResources)
    {
        if (ResourceManagerEx.Singleton().isAseetBundleMode == false)
            return Resources.Load(pathLikeResources);

        string pathName = "Resources/" + pathLikeResources + ".prefab";
        var split = pathName.Split('/');
        // The folder just above the file becomes the resource name. For Prefabs/UI/LoginPanel the
        // path becomes Resources/Prefabs/UI/LoginPanel.prefab and the name is UI. A path without a
        // slash yields Resources as the name.
        string resourceName = split[split.Length - 2];
        var result = ResourceManagerEx.Singleton().LoadResources(pathName, resourceName);
        return result;
    }

    public static UnityEngine.Object GetAudio(string audioPathName, string resourceName)
    {
        if (ResourceManagerEx.Singleton().isAseetBundleMode == false)
            return UnityEngine.Resources.Load(audioPathName);

        string pathName = "Resources/" + audioPathName + ".mp3";
        var result = ResourceManagerEx.Singleton().LoadResources(pathName, resourceName);
        return result;
    }

    public static UnityEngine.Object GetTex(string texPathName, string resourceName)
    {
        if (ResourceManagerEx.Singleton().isAseetBundleMode == false)
            return UnityEngine.Resources.Load(texPathName);

        string pathName = "Resources/" + texPathName + ".png";
        var result = ResourceManagerEx.Singleton().LoadResources(pathName, resourceName);
        // If no .png is found, the same path is tried as .jpg, so callers need not know which of
        // the two formats a texture uses. If both fail, the result is returned as it is.
        if (result == null)
        {
            pathName = "Resources/" + texPathName + ".jpg";
            result = ResourceManagerEx.Singleton().LoadResources(pathName, resourceName);
        }
        return result;
    }

    public static void UnLoad(string AssetBundleName, bool LoadType = false)
    {
        ResourceManagerEx.Singleton().UnloadAssetBundle(AssetBundleName, LoadType);
    }

    public static void UnLoad(System.Collections.Generic.List<string> AssetBundleName_List, bool LoadType = false)
    {
        foreach (var node in AssetBundleName_List)
        {
            ResourceCMFun.UnLoad(node, LoadType);
        }
    }

}
