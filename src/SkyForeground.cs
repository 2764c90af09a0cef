/*
 * Slides a foreground image from right to left across the sky at intervals, taking its texture
 * from the current sky's foreground list. Update does nothing while the player is waiting to die,
 * dead or terminal, or while the game is paused. Otherwise it moves any active foreground, and
 * after 15 seconds of counted play in Normal style it starts the schedule. SetNextSkyForeground
 * picks a random foreground, resets it to x = 5 and schedules the next attempt 3 to 10 seconds
 * later. It refuses to start while a foreground is still moving.
 */
using UnityEngine;
using Assets.Scripts.Config;

class SkyForeground : SkyBase
{
    public Transform Foreground;
    private bool isForegroundActive = false;
    /// <summary>
    /// At 3 units per second, the pass from x = 5 to x = -5 takes about 3.3 seconds.
    /// </summary>
    private float speed = 3f; 
    /// <summary>
    /// Counts only frames that pass the pause and death checks, unlike the Time.time used for the
    /// gap between foregrounds.
    /// </summary>
    private float TimeSinceGameStar = 0f;
    private float preForegroundTime = 0f;
    private float nextForegroundTimeGap = 0f;
    private bool canSetForeground = false;
    private Vector3 tempVector;

    void Awake()
    {
        CacheTransform = gameObject.transform;
    }

    void Update()
    {
        if (GamePlayer.Instance.IsPlayerInStatus(GamePlayer.PlayerStatus.WaitToDie) ||
            GamePlayer.Instance.IsPlayerInStatus(GamePlayer.PlayerStatus.Dead) ||
            GamePlayer.Instance.IsPlayerInStatus(GamePlayer.PlayerStatus.Terminal) ||
            GameController.Instance.IsPause)
        {
            return;
        }
        if (isForegroundActive)
        {
            tempVector = Foreground.localPosition;
            tempVector.x = Foreground.localPosition.x - Time.smoothDeltaTime * speed;
            // At the left edge, the foreground is parked back at x = 5 and marked inactive, but
            // its object stays active.
            if (tempVector.x <= -5)
            {
                tempVector.x = 5;
                isForegroundActive = false;
            }
            Foreground.localPosition = tempVector;
        }
        if (!canSetForeground)
        {
            TimeSinceGameStar += Time.deltaTime;
            // Checked every frame until both hold, so the schedule starts at the first
            // Normal-style frame after 15 counted seconds.
            if (TimeSinceGameStar >= 15f &&
                TSingleton<EnvironmentManager>.Instance.CurrentEnvironmentStyle == EnvironmentDefine.EnvironmentStyle.Normal)
            {
                canSetForeground = true;
                SetNextSkyForeground();
            }
        }
        if (canSetForeground)
        {
            // If the gap has passed while a foreground is still moving, SetNextSkyForeground
            // returns early. The call is then retried each frame until the pass finishes.
            if (Time.time - preForegroundTime >= nextForegroundTimeGap)
            {
                SetNextSkyForeground();
            }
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
        base.DoUVAnim();
    }

    public void SetNextSkyForeground()
    {
        if (isForegroundActive ||
            !canSetForeground ||
            TSingleton<EnvironmentManager>.Instance.CurrentEnvironmentStyle
            != EnvironmentDefine.EnvironmentStyle.Normal)
        {
            return;
        }

        if (!Foreground.gameObject.activeSelf)
        {
            Foreground.gameObject.SetActive(true);
        }
        int skyId = SkyController.Instance.sky.skyId;
        SkyConfig skyConfig = ConfigManager.GetSkyConfig(skyId);
        if (skyConfig != null)
        {
            // The random index picks an id from the current sky's foreground list, and that id
            // selects the foreground config.
            int skyForegroundCandidates = skyConfig.GetForegroundList()
            [CoreUtility.Random(skyConfig.GetForegroundList(), -1, true)];
            SkyForegroundConfig config = ConfigManager.GetSkyForegroundConfig(skyForegroundCandidates);
            if (config != null)
            {
                ChangeSkyForegroundTexture(TSingleton<PrefabManager>.Instance.skyForegroundTexDic[config.id]);
                isForegroundActive = true;
                // Starts at the right edge with z = 1, matching the x = 5 reset in Update.
                Foreground.transform.localPosition = new Vector3(5f, 0, 1);
                preForegroundTime = Time.time;
                nextForegroundTimeGap = CoreUtility.Random(3f, 10f);
            }
        }
    }

    public void ChangeSkyForegroundTexture(Texture2D tex)
    {
        // A null texture returns early and leaves the previous texture in place. The else branch
        // below is reached only when the material is null.
        if (tex == null)
        {
            return;
        }

        if (Foreground.renderer.material != null && tex != null)
        {
            if (!Foreground.gameObject.activeSelf)
            {
                Foreground.gameObject.SetActive(true);
            }
            Foreground.renderer.material.SetTexture(
                "_MainTex", tex);
        }
        else
        {
            if (Foreground.gameObject.activeSelf)
            {
                Foreground.gameObject.SetActive(false);
            }
        }
    }
}
