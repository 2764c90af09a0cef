/*
 * Plays particle effects for a set time by moving them under this object, then hides them and
 * returns them to a recorded parent and local position once the time is up. effectDic holds, for
 * each playing effect, where to return it and the seconds left, and Update counts these down each
 * frame. Instance is only set in Awake, so it is null until this component has awoken.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectPlayDeposit : TSingletonM<EffectPlayDeposit>
{

    /// <summary>
    /// Entries exist only while an effect is playing; Update removes each one when it restores the
    /// effect.
    /// </summary>
    private Dictionary<ParticleSystem, DepositInfo> effectDic;
    /// <summary>
    /// Not read or written apart from its creation in Awake.
    /// </summary>
    private List<ParticleSystem> CleanEffect;

    void Awake()
    {
        TSingletonM<EffectPlayDeposit>.Instance = this;
        effectDic = new Dictionary<ParticleSystem, DepositInfo>();
        CleanEffect = new List<ParticleSystem>();
    }

    public void Play(ParticleSystem effect)
    {
        // Uses the particle system's own duration as the time to keep the effect out.
        Play(effect, effect.duration);
    }

    public void Play(ParticleSystem effect, float duration)
    {
        // An effect that is already playing is sitting under this object, so it is first put back
        // at its recorded spot. Only the time is reset, which keeps the saved return spot as the
        // original one rather than this object.
        if (effectDic.ContainsKey(effect))
        {
            effect.transform.parent = effectDic[effect].parentTran;
            effect.transform.localPosition = effectDic[effect].localPos;
            effectDic[effect].duration = duration;
        }
        else
        {
            DepositInfo info = new DepositInfo();
            info.parentTran = effect.transform.parent;
            info.localPos = effect.transform.localPosition;
            info.duration = duration;
            effectDic.Add(effect, info);
        }
        effect.gameObject.SetActive(true);
        // Unity's parent setter keeps the world position, so the effect plays where it stands but
        // no longer moves with its old parent.
        effect.transform.parent = this.transform;
        effect.Play();
    }

    public void Play(ParticleSystem effect, Transform parent, Vector3 localPos)
    {
        Play(effect, effect.duration, parent, localPos);
    }

    public void Play(ParticleSystem effect, float duration, Transform parent, Vector3 localPos)
    {
        // This overload overwrites any existing entry, so the effect later returns to the given
        // parent and localPos rather than where it was before.
        DepositInfo info = new DepositInfo();
        info.parentTran = parent;
        info.localPos = localPos;
        info.duration = duration;
        effectDic[effect] = info;
        effect.gameObject.SetActive(true);
        effect.transform.parent = this.transform;
        effect.Play();
    }

    void Update()
    {
        // The keys are copied so that entries can be removed inside the loop.
        List<ParticleSystem> effects = new List<ParticleSystem>(effectDic.Keys);
        foreach (ParticleSystem effect in effects)
        {
            DepositInfo info = effectDic[effect];
            // DepositInfo is a reference type, since Play assigns its duration through the
            // indexer, so this decrement changes the stored entry. For example, 0.5 seconds with
            // 0.2-second frames goes 0.3, 0.1, -0.1, and the effect is restored on the fourth
            // Update.
            if (info.duration > 0)
                info.duration -= Time.deltaTime;
            else
            {
                effect.gameObject.SetActive(false);
                effect.transform.parent = info.parentTran;
                effect.transform.localPosition = info.localPos;
                effectDic.Remove(effect);
            }
        }
    }
}
