/*
 * Pet settings with helpers that parse effectTypes and compute level-scaled values. getValue and
 * getLimit share one rule: a start value plus a per-level step, clamped between the start and the
 * cap.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 宠物数据
/// </summary>
public class PetConfig
{
    public int id;
    public string name;
    public string describe;
    public string model;
    public int maxLevel;
    public int costType;//花费物品类型 1 金币 2 钻石 3 体力 
    public int buy_cost;
    public int followType; //是否会跟随 0 不跟随 1 跟随
    public string effectDesc;
    public string limitDesc;
    public int missionType;
    public int condition; //满足条件
    public string effectId;
    public string effectTypes; //所有效果类型
    public float initValue;//宠物等级为1时效果值
    public float addValue;//每级宠物效果值的增幅
    public float maxValue; //宠物效果值的上限
    public int valueType; //效果数值类型 1 整数>= 1 2 浮点数(0,1) 3浮点数[0,1]
    public float initLimit;
    public float addLimit;
    public float maxLimit;
    public int limitType;
    public string headpic; //头像标识

    public List<int> getEffectTypeList()
    {
        char[] strSplit = new char[1] { '|' };
        List<int> items = new List<int>();

        // effectTypes must be non-null; "1||4" yields [1, 4], and a fresh list comes back on each
        // call.
        string[] idsString = this.effectTypes.Split(strSplit, System.StringSplitOptions.RemoveEmptyEntries);
        foreach (string idString in idsString)
        {
            items.Add(int.Parse(idString));
        }
        return items;
    }

    public float getValue(int level)
    {
        //最小值
        float min_Value = Mathf.Min(this.initValue, this.maxValue);
        //最大值
        float max_Value = Mathf.Max(this.initValue, this.maxValue);
        // The clamp range works whichever of start and cap is larger: init 10, add 5, max 30 gives
        // 20 at level 3 and 30 at level 10; init 1, add -0.1, max 0.5 gives 0.8 at level 3 and 0.5
        // at level 8.
        return Mathf.Clamp(this.initValue + this.addValue * (level - 1), min_Value, max_Value);
    }

    public float getLimit(int level)
    {
        //最小值
        float min_Limit = Mathf.Min(this.initLimit, this.maxLimit);
        //最大值
        float max_Limit = Mathf.Max(this.initLimit, this.maxLimit);
        // Same formula on initLimit, addLimit and maxLimit, so a level below 1 also stays inside
        // the range.
        return Mathf.Clamp(this.initLimit + this.addLimit * (level - 1), min_Limit, max_Limit);
    }
}
