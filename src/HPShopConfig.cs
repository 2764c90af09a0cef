/*
 * Plain data class with id, cost, cost_type, hp and icon fields.
 */
using UnityEngine;


public class HPShopConfig
{
    public int id;
    public int cost;
    public int cost_type;
    public int hp;
    public string icon;
}
