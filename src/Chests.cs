/*
 * Treasure chest that, once the player comes within DISTANCE_TO_ANIM along the player's direction,
 * plays its open animation, sprays physics-driven coins and then asks the player to auto-collect.
 * Reset re-arms the one-shot trigger and picks silver coins for silver chests; it runs on spawn
 * and on despawn. The open sequence runs as coroutines on BackgroundWorker, so their lifetime is
 * tied to that object rather than to the chest, which is removed after the open clip ends.
 */
using UnityEngine;
using System.Collections;

class Chests : MonoBehaviour
{
    public const float DISTANCE_TO_ANIM = 16f;

    public enum ChestsType
    {
        None,
        Gold,
        Silver
    }

    public ChestsType chestsType = ChestsType.None;
    [HideInInspector]
    public Transform CacheTransfrom;

    public GameObject gol;

    private float distanceWithPlayer;
    /// <summary>
    /// One-shot flag: Update checks distance only while it is set, and clears it on the first frame
    /// the player is within range.
    /// </summary>
    private bool ready = false;

    public float force = 300;
    public float Min_Angle = -45;
    public float Max_Angle = 45;
    public float Min_Force_Percent = 0.5f;
    public float Max_Force_Percent = 1;

    private float gapTime = 0.001f;

    private ItemDefine.ItemType generalType = ItemDefine.ItemType.Coins;

    private void SprayFountainAnimation()
    {
        StartCoroutine(StartSprayFountain(80, 0.3f));
    }
    /// <summary>
    /// Spawns all num coins in a single frame after delay, then waits 0.8 s before triggering
    /// auto-collect. With the 0.2 s delay used from Update, the whole sequence takes about 1 s.
    /// </summary>
    private IEnumerator StartSprayFountain(int num, float delay)
    {
        GeneralItem gItem = gameObject.GetComponent<GeneralItem>();
        BackgroundWorker.Instance.StartCoroutine(gItem.PlayAmim("open", 0f));
        yield return new WaitForSeconds(delay);
        if (gItem != null && gItem.effectObj != null && !gItem.effectObj.activeSelf)
        {
            gItem.effectObj.SetActive(true);
        }
        for (int i = 0; i < num; ++i)
        {
            SprayCoin();
        }
        yield return new WaitForSeconds(0.8f);
        OnSprayFountainComplete();
    }
    public void SprayCoin()
    {
        // The angle in degrees around Z tilts the up vector sideways in the XY plane. For example,
        // 30 gives roughly (-0.5, 0.87, 0), and force 300 at 75% gives a push of 225.
        float angle = UnityEngine.Random.Range(Min_Angle, Max_Angle);
        float force_percent = UnityEngine.Random.Range(Min_Force_Percent, Max_Force_Percent);
        Vector3 direction = Quaternion.Euler(0, 0, angle) * Vector3.up;
        GeneralItem obj = TSingleton<ItemManager>.Instance.GeneralItemCoins(generalType, CacheTransfrom.position);
        Vector3 pos = transform.position;
        pos.y += 0.55f;
        // A Rigidbody is added only when missing, but it is set up on every call, so gravity and
        // non-kinematic motion apply whatever state the coin arrived in.
        if (obj.GetComponent<Rigidbody>() == null)
        {
            obj.gameObject.AddComponent<Rigidbody>();
        }
        obj.rigidbody.freezeRotation = true;
        obj.rigidbody.useGravity = true;
        obj.rigidbody.mass = 1;
        obj.rigidbody.isKinematic = false;
        // The coin is created at the chest's position and then lifted 0.55 units above it before
        // the force is applied.
        obj.CacheTransform.position = pos;
        obj.rigidbody.AddForce(direction.normalized * force * force_percent, ForceMode.Force);
    }
    public void Reset()
    {
        ready = true;
        if (chestsType == ChestsType.Silver && generalType != ItemDefine.ItemType.SliverCoins)
            generalType = ItemDefine.ItemType.SliverCoins;
    }

    void Awake()
    {
        CacheTransfrom = gameObject.transform;
    }
    void Update()
    {
        if (ready)
        {
            distanceWithPlayer = CoreUtility.DistanceInTwoPointsWithDirection(GamePlayer.Instance.CacheTransform.position, CacheTransfrom.position, GamePlayer.Instance.currentDirection);
            if (distanceWithPlayer < DISTANCE_TO_ANIM)
            {
                GeneralItem gItem = gameObject.GetComponent<GeneralItem>();
                if (gItem != null && gItem.anim != null)
                {
                    AnimationClip clip = gItem.anim.GetClip("open");
                    if (clip != null)
                    {
                        // The chest is removed 0.2 s after the open clip's length. The spray is
                        // scheduled separately and does not wait for it.
                        BackgroundWorker.Instance.StartCoroutine(DestroySelf(gItem, clip.length + 0.2f));
                        BackgroundWorker.Instance.StartCoroutine(StartSprayFountain(100, 0.2f));
                    }
                }
                // Cleared even when no GeneralItem or open clip exists, so the chest never retries
                // until Reset runs.
                ready = false;
            }
        }
    }

    void OnSpawned()
    {
        Reset();
        GeneralItem gItem = gameObject.GetComponent<GeneralItem>();
        if (gItem != null)
        {
            BackgroundWorker.Instance.StartCoroutine(gItem.PlayAmim("idle", 0f));
            if (gItem.effectObj != null)
            {
                gItem.effectObj.SetActive(false);
            }
        }
    }
    void OnDespawned()
    {
        Reset();
    }

    private void OnSprayFountainComplete()
    {
        GamePlayer.Instance.SetAutoCollectAll(1, -1, false, true);
    }

    private IEnumerator DestroySelf(GeneralItem gItem, float delay = 0)
    {
        yield return new WaitForSeconds(delay);
        if (gItem != null)
        {
            gItem.DestroySelf();
        }
    }
}
