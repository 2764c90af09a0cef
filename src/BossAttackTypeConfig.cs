/*
 * Data row for one boss attack, with lists parsed from its '|'-separated string fields and cached
 * on first use. RandomTransformRoadType and RandomTransformRoadGapUnit make weighted random picks
 * through CoreUtility.Random, turning the picked index into a road type (index + 1) or into a gap
 * unit from the transformRoadGapMin to transformRoadGapMax range. GetItemGapVector and
 * RandomThrowItemPostion write into a ref Vector3 and return whether they did; the latter takes a
 * place index and resolves it through the ItemPlaceConfig of throwingItem. relativeTarget chooses
 * between positioning relative to the character and ignoring attack distance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class BossAttackTypeConfig
{
   public int		                id;
   public string                    name;
   public string                    description;
   public int                       attackType;
   public string                    attackAnim;
   public int                       throwingItem;
   public string                    itemGap;
   public int                       throwingNum;
   public string                    throwingItemPositionIndex;
   public int                       throwingDistance;
   public int                       transfromRoadNum;
   public string                    transfromRoadWeight;
   public int                       transformRoadGapMin;
   public int                       transformRoadGapMax;
   public string                    transfromRoadGapWeight;
   public float                     attackDistance;
   public int                       relativeTarget;
   public float                     attackGap;

   /// <summary>
   /// These lists stay null until first requested and are never rebuilt, so later edits to the
   /// source strings are not seen.
   /// </summary>
   private List<int>                transfromRoadGapWeightList;
   private int                      transformRoadGapWeightTotal;
   private List<int>                transformRoadGapUnitList;
   private List<int>                transfromRoadWeightList;
   private int                      transformRoadWeightTotal;

   private List<int>                throwItemPostionIndexList;

   private List<int> GetTransfromRoadGapWeightList()
   {
       if (transfromRoadGapWeightList != null)
       {
           return transfromRoadGapWeightList;
       }
       transfromRoadGapWeightList=new List<int>();
       // A null or empty string leaves an empty list and a total of 0.
       if (!String.IsNullOrEmpty(transfromRoadGapWeight))
       {
           List<int> roadGapList = CoreUtility.ParseStringToIntList(transfromRoadGapWeight, '|');
           if(roadGapList != null)
           {
               transfromRoadGapWeightList.AddRange(roadGapList);
           }
       }
       // The total is recomputed from zero, so "5|3|2" gives 10.
       transformRoadGapWeightTotal = 0;
        for(int i=0; i < transfromRoadGapWeightList.Count; ++i)
        {
            transformRoadGapWeightTotal += transfromRoadGapWeightList[i];
        }
       return transfromRoadGapWeightList;
   }

   private List<int> GetTransfromRoadGapUnitList()
   {
       if (transformRoadGapUnitList != null)
       {
           return transformRoadGapUnitList;
       }
       transformRoadGapUnitList = new List<int>();
       // An inverted range yields the single entry 0, while min 2 and max 4 gives [2, 3, 4].
       if(transformRoadGapMax<transformRoadGapMin)
       {
           transformRoadGapUnitList.Add(0);
           return transformRoadGapUnitList;
       }
       for(int i=transformRoadGapMin;i<=transformRoadGapMax;++i)
       {
           transformRoadGapUnitList.Add(i);
       }
       return transformRoadGapUnitList;
   }

   private List<int> GetTransformRoadWeightLst()
   {
       if(transfromRoadWeightList!=null)
       {
           return transfromRoadWeightList;
       }

       transfromRoadWeightList=new List<int>();
       if (!String.IsNullOrEmpty(transfromRoadWeight))
       {
           List<int> roadTypeList = CoreUtility.ParseStringToIntList(transfromRoadWeight, '|');
           if (roadTypeList != null)
           {
               transfromRoadWeightList.AddRange(roadTypeList);
           }
       }
       for (int i = 0; i < transfromRoadWeightList.Count; ++i)
       {
           transformRoadWeightTotal += transfromRoadWeightList[i];
       }
       return transfromRoadWeightList;
   }

   public int RandomTransformRoadType(int lastRandomType)
   {
       //从权重表中选取需要变化的道路
       if (transfromRoadWeightList == null)
       {
           transfromRoadWeightList = GetTransformRoadWeightLst();
       }
       // Road types are 1-based and list indexes 0-based, so a previous type of 3 goes in as index
       // 2, and a returned index of 2 comes out as type 3.
       int index = CoreUtility.Random(transfromRoadWeightList,lastRandomType-1,true);
       return index+1;
   }

   public int RandomTransformRoadGapUnit()
   {
       //从权重表中选取需要间隔的个数
       if (transfromRoadGapWeightList == null)
       {
           transfromRoadGapWeightList = GetTransfromRoadGapWeightList();
       }
       // The -1 fills the slot where RandomTransformRoadType passes the previous index.
       int index = CoreUtility.Random(transfromRoadGapWeightList, -1, true);
       int randomNum=index+1;
       // A negative index from the draw makes randomNum 0 or less, which returns -1.
       if (randomNum > 0)
       {
           if (transformRoadGapUnitList == null)
           {
               transformRoadGapUnitList = GetTransfromRoadGapUnitList();
           }
           // The unit is read at the weight index, so with [2,3,4] weight index 0 gives 2.
           return transformRoadGapUnitList[index];
       }
       return -1;
   }

   public bool GetItemGapVector(ref Vector3 position)
   {
       if (!String.IsNullOrEmpty(itemGap))
       {
           // Empty parts are dropped and exactly three must remain, so "0|1.5|2" gives (0, 1.5,
           // 2); any other count leaves position untouched and returns false.
           string[] itemGapArray = itemGap.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
           if (itemGapArray.Length == 3)
           {
               // Invariant culture keeps '.' as the decimal point whatever the device locale is,
               // and non-numeric text throws FormatException.
               position.x = float.Parse(itemGapArray[0], CultureInfo.InvariantCulture);
               position.y = float.Parse(itemGapArray[1], CultureInfo.InvariantCulture);
               position.z = float.Parse(itemGapArray[2], CultureInfo.InvariantCulture);
               return true;
           }
       }

       return false;
   }


   public List<int> GetThrowItemPositionIndexList()
   {
       if (throwItemPostionIndexList != null)
       {
           return throwItemPostionIndexList;
       }
       throwItemPostionIndexList = new List<int>();
       if(!String.IsNullOrEmpty(throwingItemPositionIndex))
       {
           string[] positionArray = throwingItemPositionIndex.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
           if (positionArray.Length>0)
           {
               for(int i=0;i<positionArray.Length;++i)
               {
                   // int.Parse throws on any entry that is not an integer, so one bad entry stops
                   // the whole list from being built.
                   throwItemPostionIndexList.Add(int.Parse(positionArray[i]));
               }
           }
       }

       return throwItemPostionIndexList;
   }

   public bool RandomThrowItemPostion(ref Vector3 position)
   {
       List<int> postionIndexList = GetThrowItemPositionIndexList();
       if (postionIndexList != null&&postionIndexList.Count>0)
       {
           int positionCount = postionIndexList.Count;
           ItemPlaceConfig itemPlaceConfig = Assets.Scripts.Config.ConfigManager.GetItemPlaceConfig(throwingItem);
           int randomIndex = 0;
           // Without a place config for throwingItem the method returns false and leaves position
           // unchanged.
           if (itemPlaceConfig != null)
           {
               // With a single entry, index 0 is used without a draw; otherwise CoreUtility.Random
               // supplies the index from 0 up to positionCount - 1.
               if (positionCount > 1)
               {
                   randomIndex = CoreUtility.Random(0f, positionCount - 1);
               }
               // The list value is a place index handed to ItemPlaceConfig, not a coordinate.
               position = itemPlaceConfig.GetPlacePosition(postionIndexList[randomIndex]);
               return true;
           }
       }

       return false;
   }

   public bool IsRelativeCharacter()
   {
       // Only 1 counts as relative to the character and only 0 as ignoring attack distance, so any
       // other value makes both checks false.
       if(relativeTarget==1)
       {
           return true;
       }

       return false;
   }

   public bool IsIgnoreAttackDistance()
   {
       if(relativeTarget==0)
       {
           return true;
       }

       return false;
   }


}
