/*
 * Holds the mount pool name, a prefab path format with one placeholder, and the mount type codes.
 */
using System;
using UnityEngine;
public class MountDefine :  MonoBehaviour
{
    public const String ITEM_BLOCK_POOL_NAME  = "Mount";
	public static String MOUNT_PREFAB_PATH = "Prefab/Mount/{0}";
    public enum MountType 
    {
        Invailded = 1000,
        Fox = 1001
    }
}
