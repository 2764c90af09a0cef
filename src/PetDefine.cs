/*
 * Holds the path format for pet prefabs; {0} takes a format argument.
 */
using UnityEngine;

public class PetDefine {
	public static string PET_PREFAB_PATH = "Prefab/Pet/{0}";
}
