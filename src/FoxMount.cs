/*
 * Sets up the fox mount: init fills the fields that MountBase.init reads, including an empty clip
 * dictionary and the child Animation, and then calls it.
 */
using System.Collections.Generic;
using UnityEngine;
public class FoxMount : MountBase
{
    public override void Awake()
    {
        base.Awake();
    }

    public override void init()
    {
        this.id = 1;
        this.name = "Fox";
        this.palyerOnMountPrefabName = "TudouOnFox";
        this.PlayerToMountAniDic = new Dictionary<string, string>();
        this.animation = this.gameObject.GetComponentInChildren<Animation>();
        base.init();
    }
}
