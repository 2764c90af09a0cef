/*
 * Runs one pooled animal that the player chases along the track. InitScript resets the animal
 * after each spawn. Update then either waits for the intro clips to finish or runs the frame's
 * steps in order: pull ahead to a set lead, snap to the ground or fall, probe ahead for gaps and
 * jump them, apply distance and time triggers, and check whether the player has caught it. Handler
 * tables keyed by the item type's int value fire once when the animal becomes catchable and once
 * on catch. DespawnObject returns both the animal and its shadow to their pools.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Config;

public class AnimalController : MonoBehaviour
{
    /// <summary>
    /// Replaced by the id passed to InitScript. Cast to int, it is the key for both handler tables
    /// and for the item config lookup.
    /// </summary>
    public ItemDefine.ItemType animalType = ItemDefine.ItemType.AnimalItemStart;

    public GameObject checkGround;
    public Transform checkJump;
    public Transform checkHigh;
    public Animation animation;
    public GameObject effectObj;
    public GameObject mesh;

    [HideInInspector]
    public PrefabPool prefabPool;
    private float distanceY;
    /// <summary>
    /// Lead on x over the player that the animal must reach before it drops to the player's speed
    /// and becomes catchable.
    /// </summary>
    private float distance = 7f;
    private float jumpVelocityY;
    /// <summary>
    /// Horizontal jump speeds: the first is for gaps of up to 16 units and the second for wider
    /// ones (see InitJump).
    /// </summary>
    private float jumpVelocityX = 15f;
    private float jumpVelocityX1 = 20f;
    /// <summary>
    /// Speed added to the player's while pulling ahead. InitScript sets it to 10, so a spawned
    /// animal runs at the player's speed plus 10, not this default.
    /// </summary>
    private float addVelocity = 20f;
    private float minusVelocity = 0.2f;
    /// <summary>
    /// Downward acceleration in units per second squared. It drives falling in CheckGround and sets
    /// the jump's launch speed in InitJump.
    /// </summary>
    private float Gravity = 100f;

    private bool inGround = true;
    private float decelerate = 15f;

    private bool canCatch;
    private bool isJump;

    private Transform shadow;

    private float currentVelocity = 0f;
    /// <summary>
    /// Run speed saved at takeoff and restored on landing, because a jump replaces currentVelocity
    /// with a fixed jump speed.
    /// </summary>
    private float tempCurrentVelocity = 0f;
    /// <summary>
    /// Number of consecutive 4-unit probe points without track, counted by CheckJump and used by
    /// InitJump.
    /// </summary>
    private int emptyTrackCount = 0;
    [HideInInspector]
    public bool isInit = false;
    private delegate void EventHandler(int id);

    private delegate void EventHandlerNone();

    private string[] anisBeforeRun = {};
    /// <summary>
    /// Both triggers use float.MinValue for not armed and float.MaxValue for already fired, so each
    /// fires at most once per spawn.
    /// </summary>
    private float TriggerTime = float.MinValue;
    private float TriggerDistance = float.MinValue;

    private bool isSprinkleCoin = false;

    /// <summary>
    /// Keyed by item type as int. Handlers that take an argument run on catch with the config
    /// value; handlers without one run when the animal first becomes catchable.
    /// </summary>
    private Dictionary<int, EventHandler> eventHandler = new Dictionary<int, EventHandler>();
    private Dictionary<int, EventHandlerNone> eventHandlerNone = new Dictionary<int, EventHandlerNone>();

    /// <summary>
    /// Indexed by AnimalEffectType value; FillEffect fills entries 0 to 2.
    /// </summary>
    protected GameObject[] effectArray = new GameObject[3];

    private AnimalAppearType appearType;

    private int curAnimationIndex;
    private bool isBegintorun;
    private bool isDespawning;

    /// <summary>
    /// Waypoints of the last arc built by setJump, used only for gizmo drawing; empty until then.
    /// </summary>
    private Transform[] paths = new Transform[0];

    /// <summary>
    /// Awake runs once per object, so pooled reuse keeps these registrations; running
    /// Dictionary.Add again on the same keys would throw.
    /// </summary>
    private void Awake()
    {
        isInit = true;
        FillEffect();
        eventHandlerNone.Add(6001, SetSprinkleCoin);
        eventHandler.Add(6002, Ride);
        eventHandlerNone.Add(6006, SetSprinkleCoin);
    }

    /// <summary>
    /// Must run before the first Update after each spawn, because Update reads the shadow,
    /// appearType and intro clips set here.
    /// </summary>
    public void InitScript(PrefabPool pool, int id, AnimalAppearType type)
    {
        this.prefabPool = pool;
        this.isInit = true;
        this.distanceY = 0;
        this.distance = 7f;
        this.jumpVelocityY = 0;
        this.canCatch = false;
        this.isJump = false;
        this.isBegintorun = false;
        this.isDespawning = false;
        this.addVelocity = 10f;
        this.minusVelocity = 0.2f;
        this.currentVelocity = 0;
        this.inGround = true;
        this.emptyTrackCount = 0;
        // A pooled animal comes back with its last intro clip index and spent triggers: they are
        // reset before the intro clips are read.
        this.curAnimationIndex = 0;
        this.TriggerDistance = float.MinValue;
        this.TriggerTime = float.MinValue;
        animation["jump"].speed = 1.3f;

        LoadAnisBeforeRun(type);
        PlayEffect(AnimalEffectType.Sweat, true);
        mesh.SetActive(true);
        shadow = AnimalManager.Instance.CreateAnimalShadow();
        this.animalType = (ItemDefine.ItemType)id;
        this.appearType = type;
    }

    /// <summary>
    /// The steps run in a fixed order. CheckJump must count gaps before InitJump reads the count,
    /// and the x move comes last so it uses any speed changed this frame.
    /// </summary>
    void Update()
    {
        if (GameController.Instance.IsPause || GamePlayer.Instance.IsPlayerInStatus(GamePlayer.PlayerStatus.Dead))
        {
            return;
        }

        if (isBegintorun)
        {
            InitPosition();
            CheckGround();
            CheckJump(checkJump.position);
            InitJump();
            ExcuteAI();
            checkTrigger();
            CatchAnimal();
            SprinkleCoin();
            Vector3 pos = this.transform.position;
            // Horizontal motion uses smoothDeltaTime, while CheckGround integrates vertical motion
            // with deltaTime.
            pos.x = this.transform.position.x + currentVelocity * Time.smoothDeltaTime;
            this.transform.position = pos;
            // Cleared once 20 units from the player on x in either direction, or after falling
            // below y -20; the item is still counted as gained, once.
            if (!isDespawning && (Mathf.Abs(GamePlayer.Instance.transform.position.x - this.transform.position.x) >= 20 || this.transform.position.y < -20))
            {
                isDespawning = true;
                StartCoroutine(DespawnObject());
                GameController.Instance.AddItem((int)this.animalType, 1);
            }
        }
        else 
        {
            checkBeginRun();
        }
     }
    /// <summary>
    /// Looks up children of effectObj named after AnimalEffectType values 0 to 2 and hides them.
    /// Entry indices match the enum values so PlayEffect can index by cast; missing children stay
    /// null.
    /// </summary>
    private void FillEffect()
    {
        if (effectObj == null)
            return;

        int len = 3;
        for (int i = 0; i < len; i++)
        {
            effectArray[i] = CoreUtility.findGameObject(effectObj, System.Enum.GetName(typeof(AnimalEffectType), i));
            if (effectArray[i] != null)
                effectArray[i].SetActive(false);
        }
    }

    /// <summary>
    /// Calls SetActive only when the state differs, and does nothing if the effect was not found.
    /// </summary>
    public void PlayEffect(AnimalEffectType effectType, bool play)
    {
        GameObject effect = effectArray[(int)effectType];
        if (effect != null && effect.activeSelf != play)
            effect.SetActive(play);
    }

    /// <summary>
    /// Casts from 10 units above the animal down to the checkGround marker. A hit lands the animal
    /// only while jumpVelocityY is zero or below, so a rising jump is not pulled back onto the
    /// track.
    /// </summary>
    void CheckGround()
    {
        Vector3 start = transform.position;
        start.y = transform.position.y + 10;

        RaycastHit hit;
        // 射线检测可跳过的Track
        if (Physics.Linecast(start, checkGround.transform.position, out hit, 1 << LayerMask.NameToLayer("TrackBlockBorder")) && jumpVelocityY <= 0)
        {
            // Landing height is the hit block's y plus its general_path child's local y, which
            // puts the animal on the path rather than on the border collider.
            Transform point = CoreUtility.findGameObject(hit.transform.parent.gameObject, "general_path").transform;
            float y = hit.transform.position.y + point.localPosition.y;

            Vector3 pos = checkGround.transform.position;
            pos.x = transform.position.x;
            pos.z = transform.position.z;
            pos.y = y;
            transform.position = pos;
            // Keeping vertical speed at zero leaves the jumpVelocityY <= 0 condition true for the
            // next frame's cast.
            jumpVelocityY = 0;
            animation.CrossFade("run");
            shadow.gameObject.SetActive(true);
            Vector3 shadowPos = pos;
            shadowPos.y += 0.01f;
            shadow.position = shadowPos;

            // Restores the run speed saved in InitJump once the jump ends.
            if (isJump)
            {
                currentVelocity = tempCurrentVelocity;
                isJump = false;
            }
        }
        // 射线检测水平面上下的Terrain
        else if (Physics.Linecast(start, checkGround.transform.position, out hit, 1 << LayerMask.NameToLayer("CliffCollider")) && jumpVelocityY <= 0)
        {

            Transform hitTransform = hit.transform;
            TrackBlock block = hitTransform.parent.gameObject.GetComponent<TrackBlock>();

            // Only _2dClif blocks are landable, and only while their floating plate mesh is shown.
            // Otherwise the animal neither snaps nor falls this frame.
            if (block.TrackType == TrackBlockDefine.TrackBlockType._2dClif)
            {
                Transform point = hitTransform.parent.FindChild("point/FloatingPlate");
                GeneralItem item = point.gameObject.GetComponent<GeneralItem>();
                if (!item.meshObj.activeSelf)
                {
                    return;
                }

                Transform path = hit.transform.parent.FindChild("1/general_path");
                float y = hit.transform.position.y + path.localPosition.y;
                Vector3 pos = checkGround.transform.position;
                pos.x = transform.position.x;
                pos.z = transform.position.z;
                pos.y = y;
                transform.position = pos;
                jumpVelocityY = 0;
                animation.CrossFade("run");
                shadow.gameObject.SetActive(true);
                Vector3 shadowPos = pos;
                shadowPos.y += 0.01f;
                shadow.position = shadowPos;

                if (isJump)
                {
                    currentVelocity = tempCurrentVelocity;
                    isJump = false;
                }
            }
        }
        else
        {
            // Position moves with the current vertical speed before gravity lowers it, so a jump
            // launched at a positive jumpVelocityY rises first.
            Vector3 pos = transform.position;
            pos.y += jumpVelocityY * Time.deltaTime;
            transform.position = pos;

            jumpVelocityY -= Gravity * Time.deltaTime;
        }
    }

    /// <summary>
    /// 检测Track上是否有空缺
    /// </summary>
    /// <param name="v">检测位置</param>
    void CheckJump(Vector3 v)
    {
        // While a jump is in progress no gaps are counted, so each jump is sized once at takeoff.
        if (isJump)
            return;

        Vector3 v1 = v;
        v1.y = v.y + 20;
        Vector3 v2 = v;
        v2.y = v.y - 20;

        RaycastHit hit;
        // Each probe casts 20 units above and below the point. A miss counts one empty slot and
        // probes again 4 units further on x, so the recursion stops at the first point with track.
        // Example: two misses then a hit leave emptyTrackCount at 2.
        if (!Physics.Linecast(v1, v2, out hit, 1 << LayerMask.NameToLayer("TrackBlockBorder")))
        {
            emptyTrackCount++;
            Vector3 v3 = v;
            v3.x = v3.x + 4;
            CheckJump(v3);
            // The shadow is hidden over a gap; CheckGround shows it again on landing.
            shadow.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// While isInit is set, the animal runs at the player's speed plus addVelocity until it is
    /// distance ahead. Example: player at 12 and addVelocity 10 gives 22 until the lead reaches 7.
    /// </summary>
    void InitPosition()
    {

        if (isInit)
        {
            // 检测player当前位置，通过加速器与player对齐
            Vector3 pos = GamePlayer.Instance.currentPosition;
            float dis = transform.position.x - pos.x;
            if (dis < distance)
            {
                this.currentVelocity = GamePlayer.Instance.playerVelocity.x + addVelocity;
            }
            else
            {
                canCatch = true;
                isInit = false;
                currentVelocity = GamePlayer.Instance.playerVelocity.x;
                // Fires this type's no-argument handler once, at the moment the animal becomes
                // catchable.
                ExcuteHandleNow();
            }
        }
    }

    /// <summary>
    /// Example: emptyTrackCount 3 gives distanceX 12.5, which is at most 16, so speed is 15. Time
    /// is 12.5 / 15 ≈ 0.83 s and jumpVelocityY ≈ 41.7. A count of 5 gives 20.5, speed 20, time
    /// 1.025 s and jumpVelocityY 51.25.
    /// </summary>
    void InitJump()
    {
        if (emptyTrackCount > 0 && !isJump)
        {
            animation.CrossFade("jump");
            float distanceX = emptyTrackCount * 4 + 0.5f;
            tempCurrentVelocity = this.currentVelocity;

            if (distanceX > 16f)
            {
                currentVelocity = jumpVelocityX1;
            }
            else
            {
                currentVelocity = jumpVelocityX;
            }

            float time = distanceX / currentVelocity;
            // A launch speed of g·t/2 brings the animal back to its takeoff height after t seconds
            // under Gravity, which spans distanceX plus the 0.5 margin.
            jumpVelocityY = (Gravity * time) / 2;

            isJump = true;
            emptyTrackCount = 0;
        }
    }

    /// <summary>
    /// The catch happens once the animal is no more than 0.1 ahead of the player on x, including
    /// when the player has passed it.
    /// </summary>
    void CatchAnimal()
    {
        if (canCatch)
        {

            Vector3 pos = GamePlayer.Instance.currentPosition;
            float dis = transform.position.x - pos.x;
            if (dis <= 0.1 )
            {
                PlayEffect(AnimalEffectType.Sweat, false);
                // Turning Catch off first makes the following call re-enable it even if it was
                // still active.
                PlayEffect(AnimalEffectType.Catch, false);
                PlayEffect(AnimalEffectType.Catch, true);
                mesh.SetActive(false);
                StartCoroutine(DespawnObject());
                this.canCatch = false;

                ExcuteHandleWhenCath();

                TSingleton<MarkManager>.Instance.catchAnimal(this);
            }
        }
    }

    /// <summary>
    /// Arms a 40-unit TriggerDistance once per spawn for a Balloon monkey or a Tree rabbit or palm
    /// civet; checkTrigger acts on it.
    /// </summary>
    void ExcuteAI()
    {
        if (canCatch)
        {
            Vector3 pos = GamePlayer.Instance.currentPosition;
            float dis = transform.position.x - pos.x;
            switch (appearType)
            {
                case AnimalAppearType.Balloon:
                    {
                        if (animalType == ItemDefine.ItemType.AnimalMonkey && TriggerDistance == float.MinValue)
                        {
                            TriggerDistance = 40;
                        }
                    }
                    break;
                case AnimalAppearType.Tree:
                    {
                        if (animalType == ItemDefine.ItemType.AnimalRabbit || animalType == ItemDefine.ItemType.AnimalPalmCivet)
                        {
                            if (TriggerDistance == float.MinValue)
                            {
                                TriggerDistance = 40;
                            }
                        }
                    }
                    break;
                case AnimalAppearType.Watting:
                    {
                    }
                    break;
                default:
                    break;
            }
            // 减速
            if (dis <= 1f)
            {
                // Within 1 unit of the player the animal slows by 15 per second, letting the
                // player close the last gap.
                currentVelocity -= decelerate * Time.deltaTime;
            }
        }
    }

    void SetSprinkleCoin() 
    {
        isSprinkleCoin = true;
    }

    //月猴抛金币
    public void SprinkleCoin()
    {
        if (!isSprinkleCoin)
        {
            return;
        }
        // Only frames whose frameCount is a multiple of 31 spawn a coin, 1.5 units above the
        // animal, with physics turned on.
        if ((Time.frameCount % 31) == 0)
        {
            GeneralItem coin = TSingleton<ItemManager>.Instance.GeneralItemCoins(ItemDefine.ItemType.Coins, Vector3.zero);
            Vector3 pos = this.transform.position;
            pos.y += 1.5f;
            Rigidbody rigidbody = coin.gameObject.GetComponent<Rigidbody>();
            rigidbody.isKinematic = false;
            rigidbody.freezeRotation = true;
            rigidbody.useGravity = true;
            coin.transform.position = pos;
            // Random.Range on ints excludes the max, so x is 800 or 1000 and y is 750. The vector
            // puts y in the horizontal slot and x in the vertical slot.
            float x = Random.Range(4,6)*200;
            float y = Random.Range(5,5)*150;
            Vector3 forceDirect = new Vector3(y, x, 0f);
            coin.rigidbody.AddForce(forceDirect);
        }
    }

    /// <summary>
    /// Only Tree sets intro clips (run, then jump) and starts the first one. Other types assign
    /// nothing here.
    /// </summary>
    public void LoadAnisBeforeRun(AnimalAppearType type) 
    {
        switch (type)
        {
            case AnimalAppearType.Balloon:
                {
                }
                break;
            case AnimalAppearType.Tree:
                {
                    anisBeforeRun = new string[] { "run", "jump" };
                    animation.CrossFade(anisBeforeRun[curAnimationIndex]);
                }
                break;
            case AnimalAppearType.Watting:
                {
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Called from outside to advance the intro. When a Tree animal reaches the jump clip, it also
    /// moves along an arc to 18 units ahead of the player, timed to that clip's length.
    /// </summary>
    public void PlayNextAnimation() 
    {

        // On the last intro clip the run starts; the index is only advanced when a next clip
        // exists.
        if (curAnimationIndex >= anisBeforeRun.Length - 1) 
        {
            isBegintorun = true;
            return;
        }
        curAnimationIndex++;
        animation.CrossFade(anisBeforeRun[curAnimationIndex]);
        if (appearType == AnimalAppearType.Tree && curAnimationIndex == 1)
        {
            GameObject end = new GameObject();
            float time = animation.GetClip(anisBeforeRun[curAnimationIndex]).length;
            end.transform.position = GamePlayer.Instance.CacheTransform.position + new Vector3(18,0,0);
            setJump(end, time);
        }        
    }

    /// <summary>
    /// Polled by Update until running. With no intro clips the run starts at once.
    /// </summary>
    public void checkBeginRun() 
    {
        if (anisBeforeRun == null || anisBeforeRun.Length == 0)
        {
            isBegintorun = true;
            animation.CrossFade("run");
            return;
        }
        else
        {
            // On the last clip, the run starts once the Animation component stops playing and that
            // clip's wrap mode is Default. The index then moves past the end.
            if (curAnimationIndex == anisBeforeRun.Length - 1)
            {
                AnimationClip clip = animation.GetClip(anisBeforeRun[curAnimationIndex]);
                if (!animation.isPlaying && clip.wrapMode == WrapMode.Default)
                {
                    isBegintorun = true;
                    animation.CrossFade("run");
                    curAnimationIndex++;
                }
            }
        }
        
    }

    //动物方位及特殊技能检测
    public void checkTrigger() 
    {

        // Counts down by the animal's own travel each frame. Example: 40 units at speed 20 trigger
        // after 2 seconds.
        if (TriggerDistance != float.MinValue && TriggerDistance != float.MaxValue)
        {
            TriggerDistance = TriggerDistance - currentVelocity * Time.deltaTime;

            if (TriggerDistance <= 0)
            {
                if (animalType == ItemDefine.ItemType.AnimalMonkey)
                {
                    TriggerDistance = float.MaxValue;

                    // Running 0.5 below the player's speed lets the player gain 0.5 units per
                    // second.
                    currentVelocity = GamePlayer.Instance.GetPlayerVelocity().x - 0.5f;
                }
                else if (animalType == ItemDefine.ItemType.AnimalRabbit)
                {
                    TriggerDistance = float.MaxValue;

                    currentVelocity = GamePlayer.Instance.GetPlayerVelocity().x - 0.5f;
                }
                else if (animalType == ItemDefine.ItemType.AnimalPalmCivet)
                {
                    TriggerDistance = float.MaxValue;
                    currentVelocity = GamePlayer.Instance.GetPlayerVelocity().x - 0.5f;
                    // The palm civet also arms a 6-second timer, after which it runs 3 above the
                    // player's speed and pulls away.
                    TriggerTime = 6;
                }
            }
        }
        if (TriggerTime != float.MinValue)
        {
            TriggerTime -= Time.deltaTime;
            if (TriggerTime <= 0)
            {
                if (animalType == ItemDefine.ItemType.AnimalPalmCivet)
                {
                    TriggerTime = float.MaxValue;
                    currentVelocity = GamePlayer.Instance.GetPlayerVelocity().x + 3;
                }
            }
        }
    }

    //月猴跳跃效果
    public void setJump(GameObject endPos, float time) 
    {

        // Builds a three-point path: the current position, the midpoint raised 5 units, and
        // endPos. iTween then moves the animal along it linearly over time seconds.
        GameObject from = new GameObject();
        from.transform.position = this.transform.position;
        GameObject mid = new GameObject();
        mid.transform.position = this.transform.position + (endPos.transform.position - this.transform.position) / 2+new Vector3(0,5,0);
        paths = new Transform[] { from.transform, mid.transform, endPos.transform };
        Hashtable ht = new Hashtable();
        ht.Add("path", paths);
        ht.Add("easeType", iTween.EaseType.linear);
        ht.Add("time", time);
        iTween.MoveTo(this.gameObject, ht);
    }

    /// <summary>
    /// Receives the caught animal's config value from ExcuteHandleWhenCath and passes it to the
    /// player's mount.
    /// </summary>
    public void Ride(int id)
    {
        GamePlayer.Instance.rideMount(id);
    }

    void ExcuteHandleNow()
    {
        EventHandlerNone handler;
        if (eventHandlerNone.TryGetValue((int)animalType, out handler))
        {
            handler();
        }
    }

    /// <summary>
    /// Config is read only when this type has a handler; if no config is found, the handler is
    /// skipped.
    /// </summary>
    void ExcuteHandleWhenCath()
    {
        EventHandler handler;
        if (eventHandler.TryGetValue((int)animalType, out handler))
        {
            ItemConfig item = ConfigManager.getItemConfig(animalType);
            if (item == null)
            {
                return;
            }
            int value = item.value;
            handler(value);
        }
    }

    /// <summary>
    /// Stops coin spawning at once, then waits 0.2 s before returning the animal and its shadow to
    /// their pools.
    /// </summary>
    IEnumerator DespawnObject()
    {
        isSprinkleCoin = false;
        yield return new WaitForSeconds(0.2f);

        AnimalManager.Instance.DespawnAnimal(transform, prefabPool);
        AnimalManager.Instance.DestoryAnimalShadow(shadow);
    }

    /// <summary>
    /// Draws the last setJump path in the editor.
    /// </summary>
    void OnDrawGizmos()
    {
        iTween.DrawLine(paths, Color.yellow);
        iTween.DrawPath(paths, Color.red);
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.layer == LayerMask.NameToLayer("TrackBlockBorder"))
        {
        }
    }

    /// <summary>
    /// Overrides the current speed; later steps such as InitPosition or checkTrigger can set it
    /// again.
    /// </summary>
    public void SetSpeed(float v)
    {
        currentVelocity = v;
    }
}
