/*
 * Scrolls layered sky textures sideways at speeds scaled by the player's velocity, and swaps whole
 * sky texture sets behind a fading mask. Update runs the scroll while the base class play flag is
 * on, then drives a two-phase fade: FadeOut raises the mask's alpha to 1, DoChangeSky then swaps
 * textures and plays the sky config's full-screen effect, and FadeIn lowers alpha back to 0.
 * ChangeSkySmooth starts this sequence only when no change is running. LoadNextSkyTexture can
 * preload textures into nextSkyTexture, which DoChangeSky uses instead of loading them itself.
 * GetSkyId picks a sky id for a block config by weighted random choice.
 */
using UnityEngine;
using System;
using Assets.Scripts.Config;

class Sky : SkyBase
{

    /// <summary>
    /// Per-layer multipliers for DoUVAnim; nearer layers get larger values, so they scroll faster
    /// and give a parallax effect.
    /// </summary>
    public const float SUPER_NEAREST_UV_MOVE_SPEED = 3.0f;
    public const float NEAREST_UV_MOVE_SPEED = 2.5f;
    public const float SPRED_FACTOR = 0.091f;
    public const float NEAR_UV_MOVE_SPEED = 1.0f;
    public const float MIDDLE_UV_MOVE_SPEED = 0.75f;
    public const float FAR_UV_MOVE_SPEED = 0.0f;


    public Transform SuperNearest;
    public Transform Nearest;
    public Transform Near;
    public Transform Middle;
    public Transform Far;
    public Transform Mask;
    /// <summary>
    /// None means idle; FadeOut and FadeIn are the two phases of a smooth sky change run by Update.
    /// </summary>
    public EnvironmentDefine.SkyChangeStatus skyChangeStatus = EnvironmentDefine.SkyChangeStatus.None;  
    /// <summary>
    /// Set by ChangeSkySmooth; Update runs the fade only while this is true and the status is not
    /// None.
    /// </summary>
    private bool smoothChangeSky = false;
    public int skyId = 0;
    /// <summary>
    /// Mask opacity, kept between 0 and 1: 0 shows the sky, 1 hides it fully.
    /// </summary>
    private float alpha;
    /// <summary>
    /// ChangeTexture reads slots 1 to 4 of these arrays for Nearest, Near, Middle and Far.
    /// </summary>
    Texture2D[] currentSkyTexture;
    Texture2D[] nextSkyTexture;

    /// <summary>
    /// Alpha change per second, so each fade direction takes about a quarter of a second.
    /// </summary>
    float fadeSpeed = 4f;

    void Awake()
    {
        CacheTransform = gameObject.transform;
    }

    void Update()
    {
        if (IsPlayUVAnim())
        {
            DoUVAnim();
        }

        if (smoothChangeSky && skyChangeStatus != EnvironmentDefine.SkyChangeStatus.None)
        {
            if (skyChangeStatus == EnvironmentDefine.SkyChangeStatus.FadeOut)
            {
                // At 60 fps, smoothDeltaTime is about 0.0167, so alpha rises by about 0.067 per
                // frame and reaches 1 after about 15 frames.
                alpha += Time.smoothDeltaTime * fadeSpeed;
                if (alpha >= 1f)
                {
                    alpha = 1f;
                    skyChangeStatus = EnvironmentDefine.SkyChangeStatus.FadeIn;
                    // The swap happens at full opacity, so the texture change is hidden behind the
                    // mask.
                    DoChangeSky(skyId);
                }
            }
            else if (skyChangeStatus == EnvironmentDefine.SkyChangeStatus.FadeIn)
            {
                alpha -= Time.smoothDeltaTime * fadeSpeed;
                if (alpha <= 0f)
                {
                    alpha = 0f;
                    skyChangeStatus = EnvironmentDefine.SkyChangeStatus.None;
                }
            }
            // Runs on every fade frame, including the frame where the phase changes, so the
            // clamped end value reaches the mask.
            ChangeSkyAlpha(alpha);
        }
    }

    public override void PauseUV()
    {
        if (!IsPlayUVAnim())
        {
            return;
        }
        base.PauseUV();
    }

    public override void PlayUV()
    {
        if (IsPlayUVAnim())
        {
            return;
        }
        base.PlayUV();
    }

    public override void DoUVAnim()
    {
        float spreadVelocity;
        if (GamePlayer.Instance != null)
        {
            spreadVelocity = GamePlayer.Instance.GetPlayerVelocityMagnitude();
        }
        else
        {
            // Without a player, a fixed velocity of 14 keeps the layers scrolling at a default
            // rate.
            spreadVelocity = 14;
        }

        base.DoUVAnim();
        if (Nearest != null && Nearest.gameObject.activeSelf)
        {
            // The offset grows per frame, not per second. With velocity 14: 14 × 0.091 × 0.000096
            // ≈ 0.000122, times 2.5 ≈ 0.000306 per frame. Mathf.Repeat wraps x into [0, 1), and y
            // is reset to 0.
            Nearest.renderer.material.mainTextureOffset = new Vector2(
            Mathf.Repeat(Nearest.renderer.material.mainTextureOffset.x +
            (spreadVelocity * SPRED_FACTOR * 0.000096f) * NEAREST_UV_MOVE_SPEED, 1), 0);
        }
        if (Near != null && Near.gameObject.activeSelf)
        {
            Near.renderer.material.mainTextureOffset = new Vector2(
            Mathf.Repeat(Near.renderer.material.mainTextureOffset.x +
            (spreadVelocity * SPRED_FACTOR * 0.000096f) * NEAR_UV_MOVE_SPEED, 1), 0);
        }
        if (Middle != null && Middle.gameObject.activeSelf)
        {
            Middle.renderer.material.mainTextureOffset = new Vector2(
            Mathf.Repeat(Middle.renderer.material.mainTextureOffset.x +
            (spreadVelocity * SPRED_FACTOR * 0.000096f) * MIDDLE_UV_MOVE_SPEED, 1), 0);
        }
        // SuperNearest scrolls only while the environment style is Boss, and only when its object
        // is active.
        if (SuperNearest != null)
        {
            if (TSingleton<EnvironmentManager>.Instance.CurrentEnvironmentStyle
                == EnvironmentDefine.EnvironmentStyle.Boss && 
                SuperNearest.gameObject.activeSelf)
            {
                SuperNearest.renderer.material.mainTextureOffset = new Vector2(
                Mathf.Repeat(SuperNearest.renderer.material.mainTextureOffset.x +
                (spreadVelocity * SPRED_FACTOR * 0.000096f) * SUPER_NEAREST_UV_MOVE_SPEED, 1), 0);
            }
        }
    }

    /// <summary>
    /// The config is fetched before the id check. For id 0 the method returns without loading, so
    /// nextSkyTexture keeps its previous value.
    /// </summary>
    public void LoadNextSkyTexture(int skyId)
    {
        SkyConfig config = ConfigManager.GetSkyConfig(skyId);
        if (skyId == 0)
        {
            return;
        }
        nextSkyTexture = TSingleton<PrefabManager>.Instance.LoadSkyTexture(config);
    }

    /// <summary>
    /// While a fade is running, a new call only sets smoothChangeSky and ignores the new skyId.
    /// </summary>
    public void ChangeSkySmooth(int skyId)
    {
        smoothChangeSky = true;
        if (skyChangeStatus == EnvironmentDefine.SkyChangeStatus.None)
        {
            skyChangeStatus = EnvironmentDefine.SkyChangeStatus.FadeOut;
            alpha = 0f;
            this.skyId = skyId;
        }
    }

    private void ChangeSkyAlpha(float a)
    {
        a = Mathf.Clamp01(a);
        Color c = Color.white;
        // Only the mask colour's alpha is replaced; its RGB stays as it was.
        if (Mask.renderer.material != null)
        {
            c = Mask.renderer.material.color;
            c.a = a;
            Mask.renderer.material.color = c;
        }
    }

    /// <summary>
    /// Can be called directly for an immediate swap with no fade. A non-empty nextSkyTexture is
    /// applied as it is, without reloading it for skyId.
    /// </summary>
    public void DoChangeSky(int skyId)
    {
        this.skyId = skyId;
        SkyConfig config = ConfigManager.GetSkyConfig(skyId);
        TSingleton<EnvironmentManager>.Instance.PlayFullScreenEffect(config.effect);
        // If loading is skipped, for example for id 0, nextSkyTexture stays null and ChangeTexture
        // leaves every layer unchanged.
        if (nextSkyTexture == null || nextSkyTexture.Length == 0)
        {
            LoadNextSkyTexture(skyId);
        }
        ChangeTexture(nextSkyTexture);
        currentSkyTexture = nextSkyTexture;
        nextSkyTexture = null;
    }

    /// <summary>
    /// For each of slots 1 to 4, a layer with a material and a texture is activated and given the
    /// texture; otherwise it is deactivated. A non-null array needs at least five elements, and
    /// SuperNearest is not touched here.
    /// </summary>
    void ChangeTexture(Texture2D[] texArray)
    {
        if (texArray != null)
        {
            if (Nearest.renderer.material != null &&
                texArray[1] != null)
            {
                if (!Nearest.gameObject.activeSelf)
                {
                    Nearest.gameObject.SetActive(true);
                }
                Nearest.renderer.material.SetTexture(
                    "_MainTex", texArray[1]);
            }
            else
            {
                if (Nearest.gameObject.activeSelf)
                {
                    Nearest.gameObject.SetActive(false);
                }
            }

            if (Near.renderer.material != null &&
                texArray[2] != null)
            {
                if (!Near.gameObject.activeSelf)
                {
                    Near.gameObject.SetActive(true);
                }

                Near.renderer.material.SetTexture(
                    "_MainTex", texArray[2]);
            }
            else
            {
                if (Near.gameObject.activeSelf)
                {
                    Near.gameObject.SetActive(false);
                }
            }

            if (Middle.renderer.material != null &&
                texArray[3] != null)
            {
                if (!Middle.gameObject.activeSelf)
                {
                    Middle.gameObject.SetActive(true);
                }
                Middle.renderer.material.SetTexture(
                    "_MainTex", texArray[3]);
            }
            else
            {
                if (Middle.gameObject.activeSelf)
                {
                    Middle.gameObject.SetActive(false);
                }
            }

            if (Far.renderer.material != null &&
                texArray[4] != null)
            {
                if (!Far.gameObject.activeSelf)
                {
                    Far.gameObject.SetActive(true);
                }
                Far.renderer.material.SetTexture(
                    "_MainTex", texArray[4]);
            }
            else
            {
                if (Far.gameObject.activeSelf)
                {
                    Far.gameObject.SetActive(false);
                }
            }

            currentSkyTexture = nextSkyTexture;
            nextSkyTexture = null;
        }
    }
    
    /// <summary>
    /// Returns 0 for a null config. With a weight list of zero or one entries, the first match is
    /// used. Otherwise the index from CoreUtility.Random picks from the match list, so both lists
    /// must line up index by index.
    /// </summary>
    public static int GetSkyId(BlockBaseConfig baseConfig)
    {
        int skyId = 0;
        if (baseConfig != null)
        {
            int skyRandomWeightIndex = 0;
            if (baseConfig.GetSkyRandomWeightList() != null && baseConfig.GetSkyRandomWeightList().Count > 1)
            {
                skyRandomWeightIndex = CoreUtility.Random(baseConfig.GetSkyRandomWeightList(), -1, false);
            }
            skyId = baseConfig.GetMatchSkyList()[skyRandomWeightIndex];
        }
        return skyId;
    }
}
