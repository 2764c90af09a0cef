/*
 * Picks a sky once per process, loads its layer textures and particle effect from configuration,
 * and applies them to the menu backdrop when the object awakes.
 */
using UnityEngine;
using System.Collections.Generic;

class MainMenuSkyController : MonoBehaviour
{

    public Transform Near;
    public Transform Middle;
    public Transform Far;
    public Transform Nearest;
    public Transform SuperNearest;
    public Transform effectTrans;
    public Sky SkyContent;

    /// <summary>
    /// Zero means no sky has been chosen yet; because the field is static, a choice carries over to
    /// later instances.
    /// </summary>
    [HideInInspector]
    public static int randomSkyId = 0;

    void Awake()
    {
        UpdateSky();
    }
    public void UpdateSky()
    {
        if (randomSkyId == 0)
        {
            List<int> skyIdList = TSingleton<EnvironmentManager>.Instance.GetSkyInScene(EnvironmentDefine.SkyUseSceneType.All);
            // With an empty or null list the id stays 0, and the config for id 0 is looked up.
            if (skyIdList != null && skyIdList.Count > 0)
            {
                int skyIdRandom = CoreUtility.Random(0f, skyIdList.Count - 1);
                randomSkyId = skyIdList[skyIdRandom];
            }
        }
        SkyConfig skyconfig = Assets.Scripts.Config.ConfigManager.GetSkyConfig(randomSkyId);
        if (skyconfig != null)
        {
            // LoadSkyTexture supplies the array that SetSkyTexture reads at indexes 1 to 4.
            SetSkyTexture(TSingleton<PrefabManager>.Instance.LoadSkyTexture(skyconfig));
            // 设置Effect
            ParticleEffectsConfig particleEffect = Assets.Scripts.Config.ConfigManager.GetParticleEffectsConfig(skyconfig.effect);
            GameObject effectPrefab = TSingleton<PrefabManager>.Instance.GetPrefabPool(PrefabManager.PrefabType.Effect, particleEffect.id).prefabGo;
            // Each call that finds a config instantiates another copy of the effect under
            // effectTrans.
            effectPrefab = Object.Instantiate(effectPrefab) as GameObject;
            effectPrefab.transform.parent = effectTrans;
            // The local position is set after parenting, so the config offset is measured from
            // effectTrans.
            effectPrefab.transform.localPosition = new Vector3(particleEffect.positionX, particleEffect.positionY, particleEffect.positionZ);
        }
    }
    /// <summary>
    /// Slots 1, 2, 3 and 4 go to Nearest, Near, Middle and Far, and slot 0 is not read, so the
    /// array needs at least five entries. A layer is shown and textured when its material and
    /// texture exist, and is hidden otherwise.
    /// </summary>
    public void SetSkyTexture(Texture2D[] skyTextures)
    {
        if (skyTextures != null)
        {
            // Reading renderer.material gives this renderer its own material copy, so the texture
            // change does not reach shared materials.
            if (Nearest.renderer.material != null && skyTextures[1] != null)
            {
                if (!Nearest.gameObject.activeSelf)
                {
                    Nearest.gameObject.SetActive(true);
                }
                Nearest.renderer.material.SetTexture("_MainTex", skyTextures[1]);
            }
            else if (Nearest.gameObject.activeSelf)
            {
                Nearest.gameObject.SetActive(false);
            }

            if (Near.renderer.material != null && skyTextures[2] != null)
            {
                if (!Near.gameObject.activeSelf)
                {
                    Near.gameObject.SetActive(true);
                }
                Near.renderer.material.SetTexture("_MainTex", skyTextures[2]);
            }
            else if (Near.gameObject.activeSelf)
            {
                Near.gameObject.SetActive(false);
            }

            if (Middle.renderer.material != null && skyTextures[3] != null)
            {
                if (!Middle.gameObject.activeSelf)
                {
                    Middle.gameObject.SetActive(true);
                }
                Middle.renderer.material.SetTexture("_MainTex", skyTextures[3]);
            }
            else if (Middle.gameObject.activeSelf)
            {
                Middle.gameObject.SetActive(false);
            }

            if (Far.renderer.material != null && skyTextures[4] != null)
            {
                if (!Far.gameObject.activeSelf)
                {
                    Far.gameObject.SetActive(true);
                }
                Far.renderer.material.SetTexture("_MainTex", skyTextures[4]);
            }
            else if (Far.gameObject.activeSelf)
            {
                Far.gameObject.SetActive(false);
            }
        }
    }
}
