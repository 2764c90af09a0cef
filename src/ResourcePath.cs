/*
 * Folder prefixes for resource categories; Audio_Path and UI_Path repeat the strings in
 * ResourceDatabase.ResTypeDir.
 */
using System;
using UnityEngine;
public static class ResourcePath
{
	public static string Audio_Path = "Audio/";
	public static string UI_Path = "Prefab/UI/";
	public static string TrakBlock_Path = "Prefab/Environment/TrackBlock/";
	public static string Obstacle_Path = "Prefab/Environment/Obstacle/";
	public static string Item_Path = "Prefab/Environment/Item/";
	public static string Character_Path = "Prefab/Character/";
	public static string ConfigCSV_Path = "Prefab/Config/";
}
