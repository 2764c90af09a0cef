/*
 * Shared effect constants and enums. GetEffectMountType maps an EffectType to where the effect
 * attaches by checking which marker range the value falls strictly inside.
 */
using UnityEngine;

class EffectDefine
{
	public const string EFFECT_POOL_NAME = "FullScreenEffect";
	/// <summary>
	/// Effect prefab path template; the effect-specific part replaces {0}.
	/// </summary>
	public const string EFFECT_PREFAB_PATH = "Prefab/Environment/Effect/{0}";

	public static EffectMountType GetEffectMountType(EffectType effectType)
	{
		EffectMountType mountType = EffectMountType.None;
		// Range bounds are exclusive, so the Start and End markers themselves map to None; for
		// example, Aurora (103) maps to FullScreen, while FullScreenEffectEnd (104) maps to None.
		if (effectType > EffectType.FullScreenEffectStart && effectType < EffectType.FullScreenEffectEnd)
		{
			mountType = EffectMountType.FullScreen;
		}
		else if (effectType > EffectType.CharacterEffectStart && effectType < EffectType.CharacterEffectEnd)
		{
			mountType = EffectMountType.Character;
		}
		else if (effectType > EffectType.ItemEffectStart && effectType < EffectType.ItemEffectEnd)
		{
			mountType = EffectMountType.Item;
		}
		return mountType;
	}

	public enum EffectDestroyType
	{
		None = 0,
		Auto = 1,
		Manual = 2,
		Never = 3,
	}

	public enum EffectMountType
	{
		None = 0,
		FullScreen = 1,
		Character = 2,
		Item = 3,
	}

	/// <summary>
	/// Values are grouped by hundreds, and each group is enclosed by Start and End markers; a new
	/// effect must sit between its group's markers to get a mount type.
	/// </summary>
	public enum EffectType
	{
		None = 0,
		FullScreenEffectStart = 100,
		HuaBan = 101,
		YingHuo = 102,
		Aurora = 103,
		FullScreenEffectEnd = 104,
		CharacterEffectStart = 200,
		Run = 201,
		Roll = 202,
		Jump01 = 203,
		Jump02 = 204,
		Accelerate = 205,
		ItemGrab = 206,
		Fly01 = 207,
		FlyEnd = 208,
		Protect = 209,
		ProtectMaxSize = 210,
		ProtectDisable = 211,
		Gold = 212,
		EatItem = 213,
		Tread = 214,
		ColliderSpecialItem = 215,
		SpeedUp = 216,
		CharacterEffectEnd = 217,
		ItemEffectStart = 300,
		Destroy = 301,
		ItemEffectEnd = 302,
	}

	public delegate void OnEffectFinish(EffectType effectType);
}
