/*
 * Data row for a boss. Its '|'-separated attckType and attackRandomWeight strings are parsed once
 * into cached lists, with the weight sum worked out alongside the weights, and animData is split
 * into strings on each call.
 */
using System;
using System.Collections.Generic;


public class BossConfig 
{
	public int		            id;
	public string               name;
	public string               description;
    public string               modelName;
    public int                  level;
    public int                  hp;
    public int                  physicAttack;
    public int                  magicAttack;
    public string               attckType;
    public string               attackRandomWeight;
    public float                attackGapTime;
    public float                followDistance;
    public string               animData;
    public string               beatBackAnim;


    private List<int>           bossAttackTypeList;
    private int                 bossWeightTotal;
    private List<int>           bossWeightList;

    public List<int> GetBossAttackTypeList()
    {
        if(bossAttackTypeList!= null)
        {
            return bossAttackTypeList;
        }

        // Whatever ParseStringToIntList returns is cached; a null result leaves the field null, so
        // the parse runs again next time.
        bossAttackTypeList = CoreUtility.ParseStringToIntList(attckType,'|');
        return bossAttackTypeList;
    }

    public List<int> GetBossWeightList()
    {
        if(bossWeightList!=null)
        {
            return bossWeightList;
        }

        bossWeightList = new List<int>();
        bossWeightList.AddRange(CoreUtility.ParseStringToIntList(attackRandomWeight, '|'));
        // The weight sum is rebuilt from zero, so "60|30|10" gives 100.
        bossWeightTotal = 0;
        for(int i=0;i<bossWeightList.Count;++i)
        {
            bossWeightTotal += bossWeightList[i];
        }
        return bossWeightList;
    }

    public int GetBossWeightTotal()
    {
        // Building the list first means the total is never read before it has been summed.
        if (bossWeightList == null)
        {
            GetBossWeightList();
        }
        return bossWeightTotal;
    }

    public string[] GetBossAnimData()
    {
        if(String.IsNullOrEmpty(animData))
        {
            return null;
        }
        // Empty parts are kept here, and a null or empty animData returns null instead of an
        // array.
        string[] animDataArray = animData.Split(new char[]{'|'});
        return animDataArray;
    }
}
