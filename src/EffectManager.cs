/*
 * Singleton front for particle effects that reads ParticleEffectsConfig entries from
 * ConfigManager. GetIdByEffectType scans the config list for the entry whose effectsType equals
 * the enum's int value.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Config;

class EffectManager : TSingleton<EffectManager>
{
	public void Init()
	{
	}

	public void PlayEffect(EffectDefine.EffectType effectType, Vector3 position, EffectDefine.OnEffectFinish finishCallback = null)
	{
	}

	public ParticleEffectsConfig GetParticleEffect(int id)
	{
		return ConfigManager.GetParticleEffectsConfig(id);
	}

	public int GetIdByEffectType(EffectDefine.EffectType effectType)
	{
		List<ParticleEffectsConfig> configList = ConfigManager.GetParticleEffectsConfigList();
		int type = (int)effectType;
		if (configList != null && configList.Count > 0)
		{
			foreach (ParticleEffectsConfig config in configList)
			{
				// Returns the first match in list order. Null entries and id 0 are skipped, and 0
				// is returned when nothing matches, so 0 means not found; for example, Run (201)
				// yields the id of the first config with effectsType 201.
				if (config != null && config.id != 0 && config.effectsType == type)
				{
					return config.id;
				}
			}
		}
		return 0;
	}

	public EffectUnit AttachEffectUnit(EffectDefine.EffectType effectType)
	{
		int id = GetIdByEffectType(effectType);
		return null;
	}
}
