/*
 * Plain data class with an id, a contentId string and a weight.
 */
using UnityEngine;

public class TipsConfig
{
    public int id;
    public string contentId;
    public int weight;
}
