/*
 * Plain data class with an id, a cost type and a cost.
 */
using UnityEngine;


public class PetLevelConfig
{
    public int id;
    public int cost_type;
    public int cost;
}
