/*
 * Plain data class with id, itemid and itemnum integer fields.
 */
using UnityEngine;

public class SigninRewardConfig
{
    public int id;
    public int itemid;
    public int itemnum;
}
