/*
 * Data row for a block model whose matchSky and skyRandomWeight fields hold '|'-separated
 * integers, turned into fresh lists by the two getters on each call, with no caching.
 */
using System.Collections.Generic;

public class BlockBaseConfig 
{
	public int		id;
    public string	name;
    public string	description;
    public string   modelName;
    public int      useStyle;
    public string   matchSky;
    public string   skyRandomWeight;
    public int      preLoadNum;
    public int      randomWeight;

    public List<int> GetMatchSkyList()
    {
        return CoreUtility.ParseStringToIntList(matchSky,'|');
    }

    public List<int> GetSkyRandomWeightList()
    {
        return CoreUtility.ParseStringToIntList(skyRandomWeight, '|');
    }
}
