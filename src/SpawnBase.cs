using UnityEngine;

/// <summary>
/// Base for pooled objects; subclasses override these hooks for spawn and despawn.
/// </summary>
internal class SpawnBase : MonoBehaviour {

    public PrefabPool prefabPool = null;
    /// <summary>
    /// 缓存Pool对象,如果为null,可从prefabPool里的spawnPool赋值
    /// </summary>
    public SpawnPool Pool = null;

    public virtual void OnSpawned()
    {
        
    }

    /// <summary>
    /// Called automatically by the object when it's despawned.
    /// </summary>
    public virtual void OnDespawned()
    {
      
    }

    public virtual void DestroySelf()
    {
    }
}
