// Stand-in for the phone's APK installer plug-in (com.unity3d.androidplugin.InstallApk): there is
// no package manager here, so Install only reports the file it was handed.
using UnityEngine;

namespace com.unity3d.androidplugin
{
    public class InstallApk
    {
        public InstallApk(object activity) { }

        public void Install(string path)
        {
            Debug.Log("InstallApk: no package manager here; not installing " + path);
        }
    }
}
