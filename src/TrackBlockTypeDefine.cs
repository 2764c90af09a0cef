/*
 * Describes one track block type, the block types allowed before and after it, and a weighted set
 * of named variations. AddVariation fills in the weights, and GetVariation draws a weighted random
 * variation index that differs from the previous one. The two static lists are scratch buffers
 * shared by every instance and refilled on each GetVariation call.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
class TrackBlockTypeDefine 
{
	public TrackBlockDefine.TrackBlockStyle Style;
	public TrackBlockDefine.TrackBlockType BlockType;
	
	public List<TrackBlockDefine.TrackBlockType> PreTrackBlock = new List<TrackBlockDefine.TrackBlockType>();
	public List<TrackBlockDefine.TrackBlockType> PostTrackBlock = new List<TrackBlockDefine.TrackBlockType>();
	
	public Dictionary<string, float> Variations = new Dictionary<string, float>();
	
	//最近一次使用的变种Index
	public int LastChooseVariation = 0;
	
	private static List<string> sKeys = null;
	private static List<float> sValues = null;
	/// <summary>
	/// An existing key simply takes the new weight. A new key with a weight near zero resets every
	/// weight to an equal share, so keys at 0.7 and 0.3 plus a new one all become 1/3. Any other
	/// new key is added with its weight as given.
	/// </summary>
	public void AddVariation(string key,float frequency = 0)
    {
        if (Variations.ContainsKey(key))
        {
            Variations[key] = frequency;
        }
        else if (frequency < float.Epsilon)
        {
            Variations.Add(key, frequency);
            frequency = 1.0f / Variations.Count;
            var list = new List<string>(Variations.Keys);
            foreach (var item in list)
            {
                Variations[item] = frequency;
            }
        }
        else
        {
            Variations.Add(key, frequency);
        }
    }
    
	/// <summary>
	/// Keys and values are copied in the dictionary's enumeration order, so index i in both lists
	/// names the same variation. With a single variation the index returned is preChoice itself, so
	/// preChoice must be 0 in that case.
	/// </summary>
	public int GetVariation(int preChoice,ref string choiceString)
	{
		//根据上一个变种概率问题，每一个概率重新划分范围
		if (null == sKeys)
		{
			sKeys = new List<string>();
		}
	    sKeys.Clear();
		
	    sKeys.AddRange(this.Variations.Keys);

	    var curChoice = preChoice;

        if (sKeys.Count == 1)
        {
            curChoice = preChoice;
              
            choiceString = sKeys[curChoice];				
            return curChoice;
        }
        var randomNumber = 0.0f;
		//清空数列
        float fTemp = 0.0f;
        if (sValues == null)
        {
            sValues = new List<float>();
        }
        sValues.Clear();
		
        sValues.AddRange(this.Variations.Values);
        float fTotal = 0.0f;
        for (int i = 0; i < sValues.Count; i++)
        {
            fTotal += sValues[i];
        }

				
        // Draws a number from 0 up to the sum of the weights against the running sum of the weights, so the weights are
        // read relative to each other. It draws again until the pick differs from preChoice.
        while (preChoice == curChoice)
        {
            randomNumber = Random.Range(0.0f, fTotal);
            fTemp = 0;
            // For weights 1, 1 and 2 the total is 4. A draw of 2.5 passes the running sums 1 and 2
            // and falls under 4, giving index 2.
            for (int i = 0; i < sValues.Count; i++)
            {
                fTemp = fTemp + sValues[i];
                if (randomNumber < fTemp)
                {
                    curChoice = i;
                    break;
                }
            }
        }
        
        choiceString = sKeys[curChoice];
        return curChoice;
	}
}
