/*
 * Moves a homing missile through a state machine in Update. Attack arms it with a target and a
 * speed; the missile then climbs, flies along world +X until it is far enough ahead of the player,
 * turns toward the target and chases it. Reset is called from Start, OnSpawned and DestroySelf,
 * and returns it to the idle None state with the circle effect shown and the smoke hidden. A
 * trigger hit on the boss head's layer plays the boss effect and ends the flight.
 */
using UnityEngine;

/// <summary>
/// 追踪导弹
/// </summary>
class AttackMissile : MonoBehaviour
{
    public enum MissileStatus
    {
        None,
        RiseUp,
        Forward,
        Rotation,
        Attack
    }
    public GeneralItem gItem;
    public float roateSpeed = 20f;
    public float riseUpTime = 0.5f;
    public float riseUpSpeed = 15f;
    public float forwardTime = 0.5f;
    public float speed = 5f;
    /// <summary>
    /// The Forward leg ends once CoreUtility.DistanceInTwoPointsWithDirection(player position,
    /// missile position, player's currentDirection) reaches this value.
    /// </summary>
    public float forwardDistance = 20f;

    public GameObject effectCircle;
    public GameObject effectSmoke;
    public Transform CacheTransform;

    public MissileStatus status = MissileStatus.None;

    public GameObject target;

    private float timeSinceStatusStart = 0f;
    /// <summary>
    /// Gates all movement in Update and makes Attack ignore calls while a flight is under way; only
    /// Reset clears it.
    /// </summary>
    private bool isAttack = false;
    private float distance;
    private Vector3 direction = Vector3.zero;

    void Awake()
    {
        CacheTransform = gameObject.transform;
    }
    void Start()
    {
        Reset();
    }

    void Update()
    {
        if (isAttack)
        {
            if (status == MissileStatus.RiseUp)
            {
                // With the defaults the climb lasts 0.5 s at 15 units/s, about 7.5 units up, while
                // the missile also drifts along its forward axis at speed. The frame that crosses
                // riseUpTime still moves, so the climb can run slightly over.
                timeSinceStatusStart += Time.deltaTime;
                transform.position += Vector3.up * Time.deltaTime * riseUpSpeed;
                if (timeSinceStatusStart >= riseUpTime)
                {
                    status = MissileStatus.Forward;
                    timeSinceStatusStart = 0f;
                }
                transform.position += transform.forward * Time.deltaTime * speed;
            }

            else if (status == MissileStatus.Forward)
            {
                // The heading is forced to world +X every frame, so any tilt from the climb is
                // discarded. This leg runs 20 units/s faster than speed.
                transform.forward = Vector3.right;
                timeSinceStatusStart += Time.deltaTime;
                transform.position += transform.forward * Time.deltaTime * (speed + 20);
                distance = CoreUtility.DistanceInTwoPointsWithDirection(GamePlayer.Instance.CacheTransform.position, CacheTransform.position, GamePlayer.Instance.currentDirection);
                if (distance >= forwardDistance)
                {
                    status = MissileStatus.Rotation;
                }
            }
            else if (status == MissileStatus.Rotation)
            {
                direction = (target.transform.position - CacheTransform.position).normalized;
                // With roateSpeed 20 the turn ends once dot reaches cos 20°, about 0.94.
                float dot = Vector3.Dot(transform.forward.normalized, direction);
                // The turn stops once the target lies within roateSpeed degrees of the heading;
                // otherwise the missile turns roateSpeed degrees toward it each frame, a
                // rate that depends on frame rate.
                if (dot >= Mathf.Cos(roateSpeed * Mathf.Deg2Rad))
                {
                    status = MissileStatus.Attack;
                    transform.forward = direction;
                }
                else transform.forward = Vector3.RotateTowards(transform.forward, direction, roateSpeed * Mathf.Deg2Rad, 0f);
                transform.position += transform.forward * Time.deltaTime * speed;
            }
            else if (status == MissileStatus.Attack)
            {
                // Re-aims straight at the target's current position every frame, so the final leg
                // follows a moving target with no turn limit.
                direction = (target.transform.position - transform.position).normalized;
                transform.forward = direction;
                transform.position += transform.forward * Time.deltaTime * (speed + 20);
            }
        }
    }

    public void Attack(GameObject target, float playerSpeed)
    {
        // A null target or a flight already in progress changes nothing. Otherwise effects are
        // swapped first, and playerSpeed replaces the inspector speed for every leg.
        if (target != null && !isAttack)
        {
            AttackPrepare();
            this.target = target;
            status = MissileStatus.RiseUp;
            isAttack = true;
            speed = playerSpeed;
        }
    }
    public void Reset()
    {
        if (effectCircle != null && !effectCircle.activeSelf)
        {
            effectCircle.SetActive(true);
        }
        if (effectSmoke != null && effectSmoke.activeSelf) 
            effectSmoke.SetActive(false);

        isAttack = false;
        status = MissileStatus.None;
    }

    private void AttackPrepare()
    {
        if (effectCircle != null && effectCircle.activeSelf)
        {
            effectCircle.SetActive(false);
        }
        if (effectSmoke != null && !effectSmoke.activeSelf)
        {
            effectSmoke.SetActive(true);
        }
    }

    void OnTriggerEnter(Collider c)
    {
        // Turning both layers into bit masks and comparing them gives the same result as comparing
        // the layer numbers.
        if ((1 << c.gameObject.layer) == 1 << Boss.Instance.Head.layer)
        {
            if (Boss.Instance != null) Boss.Instance.PlayEffect(CacheTransform.position);
            DestroySelf();
        }
    }
    void OnSpawned()
    {
        Reset();
    }
    public void DestroySelf()
    {
        // Reset runs whether or not gItem is set, so the missile always stops and restores its
        // effects here.
        Reset();
        if (gItem != null)
        {
            gItem.DestroySelf();
        }
    }
}
