using UnityEngine;

/// <summary>
/// 宠物技能
/// </summary>
public class PetSkillConfig
{
    /// <summary>
    /// Only id is public. The other fields are private and not read in this class.
    /// </summary>
    public int id;
    private string effectDesc;
    private string cdDesc;
    private int missionType;//0 定时 1 获取物品数量 2 回合数
    private int condition; //满足条件
    private int effectId;
    private float initValue;  //效果值
    private float addValue;//每级增幅
    private float maxValue;//最大值
    private float initCd;
    private float addCd; //效果cd增幅
    private float maxCd;
}
