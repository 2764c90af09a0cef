/*
 * Base for rideable mounts: init finds the create and remove effects and links player clip names
 * to mount clip names in both directions. Subclasses must set name, animation and a non-null
 * PlayerToMountAniDic before calling base.init. PlayAnimation drives the mount's own Animation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class MountBase : MonoBehaviour
{
    protected Int32 id;
    public String name;
    protected Animation animation;
    public ParticleSystem CreateEffect;
    public ParticleSystem RemoveEffect;
    protected GameObject playerMesh;
    public String palyerOnMountPrefabName;
    protected String[] animationArray;
    public Dictionary<String, String> PlayerToMountAniDic;

    public virtual void Awake()
    {
    }

    public virtual void init()
    {
        // Requires child objects named CreateEffect and RemoveEffect that carry particle systems;
        // both start hidden.
        this.CreateEffect = CoreUtility.findGameObject(this.gameObject, "CreateEffect").particleSystem;
        this.RemoveEffect = CoreUtility.findGameObject(this.gameObject, "RemoveEffect").particleSystem;
        this.CreateEffect.gameObject.SetActive(false);
        this.RemoveEffect.gameObject.SetActive(false);
        animationArray = new string[] { "run", "jump", "jump_tow", "goll" };

        // Clearing first lets Add run again on each init without duplicate keys; for the name Fox,
        // "run" maps to "TudouOnFox_run".
        GamePlayer.Instance.NormalToOnMountAniDic.Clear();
        GamePlayer.Instance.NormalToOnMountAniDic.Add("run", "TudouOn" + name + "_run");
        GamePlayer.Instance.NormalToOnMountAniDic.Add("jump01", "TudouOn" + name + "_jump");
        GamePlayer.Instance.NormalToOnMountAniDic.Add("jump02", "TudouOn" + name + "_jump_tow");
        GamePlayer.Instance.NormalToOnMountAniDic.Add("roll", "TudouOn" + name + "_goll");

        // The indexer overwrites existing entries, and this reverse map turns the player clip back
        // into the mount clip, so "TudouOnFox_goll" maps to "goll".
        this.PlayerToMountAniDic["TudouOn" + name + "_run"] = "run";
        this.PlayerToMountAniDic["TudouOn" + name + "_jump"] = "jump";
        this.PlayerToMountAniDic["TudouOn" + name + "_jump_tow"] = "jump_tow";
        this.PlayerToMountAniDic["TudouOn" + name + "_goll"] = "goll";
    }

    public virtual void PlayAnimation(String aniName, bool blend = false, bool queue = false, float fadeLength = 0)
    {
        // A missing clip is logged and nothing plays; with no Animation at all the call does
        // nothing.
        if (this.animation != null && this.animation.GetClip(aniName) == null)
        {
            Log.Error("Animation " + aniName + " is Missing!");
            return;
        }
        if (this.animation != null)
        {
            if (queue)
            {
                if (blend) this.animation.CrossFadeQueued(aniName);
                else this.animation.PlayQueued(aniName);
            }
            else
            {
                // CrossFade fades over fadeLength and stops other clips; without blending, a clip
                // that is already playing is rewound so Play restarts it.
                if (blend) this.animation.CrossFade(aniName, fadeLength, PlayMode.StopAll);
                else { if (this.animation.IsPlaying(aniName)) this.animation.Rewind(); this.animation.Play(aniName, PlayMode.StopAll); }
            }
        }
    }

    public virtual void PlayCreateEffect()
    {
        TSingletonM<EffectPlayDeposit>.Instance.Play(this.CreateEffect);
    }

    public virtual void PlayRemoveEffect()
    {
        TSingletonM<EffectPlayDeposit>.Instance.Play(this.RemoveEffect);
    }
}
