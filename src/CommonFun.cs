/*
 * Empty class that has only a no-argument constructor.
 */
using UnityEngine;
using Assets.Scripts.Config;

public class CommonFun
{
    public CommonFun()
    {
    }
}
