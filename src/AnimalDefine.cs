/*
 * Holds an animal prefab path template under Prefab/Animal with a {0} placeholder.
 */
using UnityEngine;

public class AnimalDefine : MonoBehaviour
{
    public static string Animal_PREFAB_PATH = "Prefab/Animal/{0}";

}
