using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Config;

/// <summary>
/// The boss chasing the runner in the Boss environment style. EnvironmentManager makes it when the
/// stage begins; GameCameraController starts it (InitBossData) once the camera has turned round.
/// It comes down behind the runner, keeps followDistance behind it and every attackGapTime picks an
/// attack from its BossAttackType list by weight: throwing items onto the track ahead, or changing
/// track blocks ahead into cliffs or steps. Attack props from the AttackProp table are laid on the
/// track for the runner; a missile hitting the head costs the boss its attackForce in hp. With no hp
/// left, or once the stage's track is all laid, it leaves and the camera turns back.
/// </summary>
class Boss : MonoBehaviour
{
    public enum BossStatus
    {
        None,
        Appear,     // 出场
        Chase,      // 追赶
        Attack,     // 攻击中
        Leave       // 离场
    }

    public const float APPEAR_TIME = 2f;
    public const float LEAVE_TIME = 3f;
    public const float LEAVE_SPEED = 20f;
    /// <summary>
    /// Items and props are laid on the first ready block at least this far ahead of the runner.
    /// </summary>
    public const float PLACE_DISTANCE = 30f;

    public static Boss Instance = null;

    /// <summary>
    /// What the attack missiles hit (its layer is the one they test).
    /// </summary>
    public GameObject Head;
    /// <summary>
    /// Played where a missile hits.
    /// </summary>
    public GameObject hitEffect;
    public Transform CacheTransform;

    public BossStatus CurrentStatus = BossStatus.None;

    private BossConfig bossConfig;
    private int hp;
    private bool isPause = false;
    private Animation anim;
    private float timeSinceStatusStart;
    private float timeSinceAttack;
    private Vector3 appearPosition;
    private int transformRoadTotal;
    private int transformRoadCount;
    private int lastTransformRoadType;
    private float nextPropDistance;
    private int attackForce;

    void Awake()
    {
        Instance = this;
        CacheTransform = transform;
        if (Head == null)
        {
            Head = gameObject;
        }
        anim = GetComponentInChildren<Animation>();
        if (hitEffect != null)
        {
            hitEffect.SetActive(false);
        }
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Starts the boss of config bossId from position.
    /// </summary>
    public void InitBossData(int bossId, Vector3 position)
    {
        bossConfig = ConfigManager.GetBossConfig(bossId);
        if (bossConfig == null)
        {
            Log.Error("Boss-> InitBossData Failed, no Boss config id = " + bossId);
            return;
        }
        hp = bossConfig.hp;
        CacheTransform.position = position;
        appearPosition = position;
        transformRoadTotal = 0;
        transformRoadCount = 0;
        lastTransformRoadType = 0;
        timeSinceAttack = 0f;
        attackForce = 0;
        nextPropDistance = GamePlayer.Instance != null ? GamePlayer.Instance.TrackDistance : 0f;
        SetStatus(BossStatus.Appear);
        PlayAnim(0);
    }

    public void DoPause()
    {
        isPause = true;
    }

    public void UnPause()
    {
        isPause = false;
    }

    /// <summary>
    /// True while track blocks changed by an attack are still moving.
    /// </summary>
    public bool IsAttacking()
    {
        return CurrentStatus == BossStatus.Attack && transformRoadCount < transformRoadTotal;
    }

    /// <summary>
    /// A block changed by the running attack has finished moving.
    /// </summary>
    public void AddTransfromRoadCount()
    {
        transformRoadCount++;
        if (CurrentStatus == BossStatus.Attack && transformRoadCount >= transformRoadTotal)
        {
            SetStatus(BossStatus.Chase);
        }
    }

    /// <summary>
    /// A missile hit the head at position.
    /// </summary>
    public void PlayEffect(Vector3 position)
    {
        if (hitEffect != null)
        {
            hitEffect.transform.position = position;
            hitEffect.SetActive(false);
            hitEffect.SetActive(true);
        }
        if (bossConfig != null && anim != null && !string.IsNullOrEmpty(bossConfig.beatBackAnim) && anim.GetClip(bossConfig.beatBackAnim) != null)
        {
            anim.Play(bossConfig.beatBackAnim);
        }
        if (CurrentStatus == BossStatus.Leave || CurrentStatus == BossStatus.None)
        {
            return;
        }
        hp -= attackForce;
        if (hp <= 0)
        {
            Leave();
        }
    }

    void Update()
    {
        if (isPause || bossConfig == null || GamePlayer.Instance == null)
        {
            return;
        }
        timeSinceStatusStart += Time.deltaTime;
        switch (CurrentStatus)
        {
            case BossStatus.Appear:
                CacheTransform.position = Vector3.Lerp(appearPosition, GetChasePosition(), timeSinceStatusStart / APPEAR_TIME);
                if (timeSinceStatusStart >= APPEAR_TIME)
                {
                    SetStatus(BossStatus.Chase);
                }
                break;
            case BossStatus.Chase:
                CacheTransform.position = GetChasePosition();
                RefreshAttackProp();
                // The stage's track is all laid: nothing is left to attack.
                if (!TSingleton<TrackBlockManager>.Instance.TrackBlockQueneReady())
                {
                    Leave();
                    break;
                }
                timeSinceAttack += Time.deltaTime;
                if (timeSinceAttack >= bossConfig.attackGapTime)
                {
                    timeSinceAttack = 0f;
                    StartAttack();
                }
                break;
            case BossStatus.Attack:
                CacheTransform.position = GetChasePosition();
                RefreshAttackProp();
                break;
            case BossStatus.Leave:
                CacheTransform.position += Vector3.up * LEAVE_SPEED * Time.deltaTime;
                if (timeSinceStatusStart >= LEAVE_TIME)
                {
                    Destroy(gameObject);
                }
                break;
        }
    }

    private void SetStatus(BossStatus status)
    {
        CurrentStatus = status;
        timeSinceStatusStart = 0f;
    }

    private Vector3 GetChasePosition()
    {
        Vector3 playerPosition = GamePlayer.Instance.CacheTransform.position;
        return new Vector3(playerPosition.x - bossConfig.followDistance, playerPosition.y, appearPosition.z);
    }

    /// <summary>
    /// The camera turns back as the boss goes; the stage ends at the door queued after its track.
    /// </summary>
    private void Leave()
    {
        SetStatus(BossStatus.Leave);
        TSingleton<EnvironmentManager>.Instance.SetESCSStatus(EnvironmentDefine.EnvironmentStyleChangeStatus.PerspectiveView);
        TSingleton<EnvironmentManager>.Instance.OnBossLeave();
    }

    private void StartAttack()
    {
        List<int> attackList = bossConfig.GetBossAttackTypeList();
        if (attackList == null || attackList.Count == 0)
        {
            return;
        }
        int index = 0;
        List<int> weightList = bossConfig.GetBossWeightList();
        int total = bossConfig.GetBossWeightTotal();
        if (weightList != null && weightList.Count == attackList.Count && total > 0)
        {
            int roll = Random.Range(0, total);
            for (index = 0; index < weightList.Count - 1; index++)
            {
                roll -= weightList[index];
                if (roll < 0)
                {
                    break;
                }
            }
        }
        else
        {
            index = Random.Range(0, attackList.Count);
        }
        BossAttackTypeConfig attackConfig = ConfigManager.GetBossAttackTypeConfig(attackList[index]);
        if (attackConfig == null)
        {
            return;
        }
        if (anim != null && !string.IsNullOrEmpty(attackConfig.attackAnim) && anim.GetClip(attackConfig.attackAnim) != null)
        {
            anim.Play(attackConfig.attackAnim);
        }
        switch ((BossDefine.BossAttackType)attackConfig.attackType)
        {
            case BossDefine.BossAttackType.ThrowItem:
                ThrowItems(attackConfig);
                break;
            case BossDefine.BossAttackType.TransformRoad:
                TransformRoad(attackConfig);
                break;
        }
    }

    /// <summary>
    /// throwingNum items, itemGap apart, on the first ready block throwingDistance ahead.
    /// </summary>
    private void ThrowItems(BossAttackTypeConfig attackConfig)
    {
        TrackBlock block = FindBlockAhead(attackConfig.throwingDistance);
        if (block == null)
        {
            return;
        }
        Vector3 gap = Vector3.zero;
        attackConfig.GetItemGapVector(ref gap);
        Vector3 place = Vector3.zero;
        attackConfig.RandomThrowItemPostion(ref place);
        Vector3 position = TrackBlock.TransformPositionToBlockPosition(block, place);
        for (int i = 0; i < attackConfig.throwingNum; i++)
        {
            block.AddGeneralItem(attackConfig.throwingItem, position + gap * i);
        }
    }

    /// <summary>
    /// Changes transfromRoadNum blocks ahead, from attackDistance on, each of a type drawn by weight
    /// and with a drawn number of blocks left between them. The attack lasts until they have all
    /// moved.
    /// </summary>
    private void TransformRoad(BossAttackTypeConfig attackConfig)
    {
        float distance = attackConfig.IsIgnoreAttackDistance() ? 0f : attackConfig.attackDistance;
        TrackBlock block = FindBlockAhead(distance);
        transformRoadTotal = 0;
        transformRoadCount = 0;
        int changed = 0;
        while (block != null && block.Ready && changed < attackConfig.transfromRoadNum)
        {
            int roadType = attackConfig.RandomTransformRoadType(lastTransformRoadType);
            if (block.SetTransformRoadAnimation((BossDefine.TrasformRoadType)roadType))
            {
                lastTransformRoadType = roadType;
                transformRoadTotal++;
            }
            changed++;
            int gapUnit = attackConfig.RandomTransformRoadGapUnit();
            block = block.NextTrackBlock;
            for (int i = 0; i < gapUnit && block != null; i++)
            {
                block = block.NextTrackBlock;
            }
        }
        if (transformRoadTotal > 0)
        {
            SetStatus(BossStatus.Attack);
        }
    }

    /// <summary>
    /// Every refreshDistance of the runner an attack prop, drawn by refreshWeight, is laid ahead.
    /// </summary>
    private void RefreshAttackProp()
    {
        if (GamePlayer.Instance.TrackDistance < nextPropDistance)
        {
            return;
        }
        List<AttackPropConfig> propList = new List<AttackPropConfig>();
        float total = 0f;
        foreach (AttackPropConfig config in ConfigManager.GetAttackPropConfigList())
        {
            if (config != null && config.attackPropType == (int)EnvironmentDefine.AttackPropType.Attack)
            {
                propList.Add(config);
                total += config.refreshWeight;
            }
        }
        if (propList.Count == 0)
        {
            nextPropDistance = float.MaxValue;
            return;
        }
        float roll = Random.Range(0f, total);
        AttackPropConfig chosen = propList[propList.Count - 1];
        foreach (AttackPropConfig config in propList)
        {
            roll -= config.refreshWeight;
            if (roll < 0f)
            {
                chosen = config;
                break;
            }
        }
        nextPropDistance = GamePlayer.Instance.TrackDistance + Mathf.Max(chosen.refreshDistance, 1f);
        TrackBlock block = FindBlockAhead(PLACE_DISTANCE);
        if (block != null)
        {
            attackForce = chosen.attackForce;
            block.AddGeneralItem(chosen.itemid, block.TrackBlockVectorPath[0] + Vector3.up * 3f);
        }
    }

    private TrackBlock FindBlockAhead(float distance)
    {
        GamePlayer player = GamePlayer.Instance;
        if (player.ActiveTrackBlock == null)
        {
            return null;
        }
        foreach (TrackBlock block in player.ActiveTrackBlock)
        {
            if (block != null && block.Ready && block.TrackBlockVectorPath != null && block.TrackBlockVectorPath.Count > 0)
            {
                float ahead = CoreUtility.DistanceInTwoPointsWithDirection(player.CacheTransform.position, block.CacheTransform.position, player.currentDirection);
                if (ahead >= distance)
                {
                    return block;
                }
            }
        }
        return null;
    }

    private void PlayAnim(int index)
    {
        string[] animData = bossConfig.GetBossAnimData();
        if (anim != null && animData != null && animData.Length > index && !string.IsNullOrEmpty(animData[index]) && anim.GetClip(animData[index]) != null)
        {
            anim.Play(animData[index]);
        }
    }
}
