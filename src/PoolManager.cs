using UnityEngine;

using Pool = SpawnPoolsDic;

/// <summary>
/// Static access point to the global spawn pool dictionary.
/// </summary>
public static class PoolManager
{
    // Setup a single static reference so it can be called from anywhere with a short abreviation, getting just the ref
    public static readonly SpawnPoolsDic Pools = new SpawnPoolsDic();
}
