/*
 * Plain data class with an id and three string fields.
 */
using UnityEngine;

public class MenuConfig
{
    public int id;
    public string foodMaterial;  //主材料
    public string auxiliaryMaterial;  //副材料
    public string step;  //烹饪步骤
}
