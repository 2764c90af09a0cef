/*
 * Holds up to fifteen placement points for one item, each written as an "x|y|z|type" string, and
 * picks points from them. GetPlacePositionList parses the strings into a cached Vector4 list,
 * SeparatePlacePositionWithGround groups that list by type into a cached dictionary,
 * GetPlacePosition reads the list by a 1-based index, and RandomPosition draws from either the
 * whole list or the Air group. Both caches are filled on first use and never rebuilt, so the
 * position fields must be set before any of these methods runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class ItemPlaceConfig
{
    /// <summary>
    /// Air has value 0, the key RandomPosition reads from the grouped dictionary; Clif has value 1.
    /// </summary>
    public enum PlaceType
    {
        Air,
        Clif,
    }

    public int id;
    public int itemId;
    public string description;
    public string position1;    //position:x|y|z|type
    /// <summary>
    /// position2 to position15 use the same "x|y|z|type" form as position1 and are read in that
    /// numeric order.
    /// </summary>
    public string position2;
    public string position3;
    public string position4;
    public string position5;
    public string position6;
    public string position7;
    public string position8;
    public string position9;
    public string position10;
    public string position11;
    public string position12;
    public string position13;
    public string position14;
    public string position15;

    /// <summary>
    /// Keyed by the type number in each point's w; built once by SeparatePlacePositionWithGround
    /// and then returned as is.
    /// </summary>
    private Dictionary<int, List<Vector3>> positionPlaceDic = null;  //位置的分类字典;0,1,2...
    /// <summary>
    /// Parsed points in field order; null until GetPlacePositionList first completes and never null
    /// afterwards.
    /// </summary>
    private List<Vector4> positionPlaceList = null;



    //获取怪物道具放置点的列表(x,y,z,type)
    public List<Vector4> GetPlacePositionList()
    {
        // After the first call the same list instance is returned, so a caller that edits it
        // changes every later lookup.
        if (positionPlaceList != null)
        {
            return positionPlaceList;
        }

        // Points go into a local list first and the cache field is set only after every string has
        // been read, so an exception from a bad number leaves the cache null and the next call
        // tries again.
        List<Vector4> allPosition = new List<Vector4>();

        // Numbers are read with a dot as the decimal separator, whatever the device locale.
        if (!string.IsNullOrEmpty(position1))
        {
            // For example "1.5|2|-3|0" splits into four parts and becomes (1.5, 2, -3, 0); empty
            // pieces are dropped, so "1.5||2|-3|0" also counts as four.
            string[] infoTemp = position1.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            // A string that does not split into exactly four parts is skipped without any log, and
            // the points after it move up one index.
            if (infoTemp != null && infoTemp.Length == 4)
            {
                Vector4 placePostion = Vector4.zero;
                placePostion.x = float.Parse(infoTemp[0], CultureInfo.InvariantCulture);
                placePostion.y = float.Parse(infoTemp[1], CultureInfo.InvariantCulture);
                placePostion.z = float.Parse(infoTemp[2], CultureInfo.InvariantCulture);
                // The type is read with int.Parse, so a part like "0.5" throws here even though
                // the coordinates accept fractions; the integer is stored as a float in w.
                placePostion.w = int.Parse(infoTemp[3]);
                allPosition.Add(placePostion);
            }
        }

        // position2 is handled exactly as position1 and, when valid, lands right after it in the
        // list.
        if (!string.IsNullOrEmpty(position2))
        {
            string[] infoTemp = position2.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            if (infoTemp != null && infoTemp.Length == 4)
            {
                Vector4 placePostion = Vector4.zero;
                placePostion.x = float.Parse(infoTemp[0], CultureInfo.InvariantCulture);
                placePostion.y = float.Parse(infoTemp[1], CultureInfo.InvariantCulture);
                placePostion.z = float.Parse(infoTemp[2], CultureInfo.InvariantCulture);
                placePostion.w = int.Parse(infoTemp[3]);
                allPosition.Add(placePostion);
            }
        }

        // position3 follows the same rules; if position1 or position2 was skipped, this point
        // takes a lower list index than its field number.
        if (!string.IsNullOrEmpty(position3))
        {
            string[] infoTemp = position3.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            if (infoTemp != null && infoTemp.Length == 4)
            {
                Vector4 placePostion = Vector4.zero;
                placePostion.x = float.Parse(infoTemp[0], CultureInfo.InvariantCulture);
                placePostion.y = float.Parse(infoTemp[1], CultureInfo.InvariantCulture);
                placePostion.z = float.Parse(infoTemp[2], CultureInfo.InvariantCulture);
                placePostion.w = int.Parse(infoTemp[3]);
                allPosition.Add(placePostion);
            }
        }

        // position4 gets the same four-part check; a failed float or int parse here throws out of
        // the whole method.
        if (!string.IsNullOrEmpty(position4))
        {
            string[] infoTemp = position4.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            if (infoTemp != null && infoTemp.Length == 4)
            {
                Vector4 placePostion = Vector4.zero;
                placePostion.x = float.Parse(infoTemp[0], CultureInfo.InvariantCulture);
                placePostion.y = float.Parse(infoTemp[1], CultureInfo.InvariantCulture);
                placePostion.z = float.Parse(infoTemp[2], CultureInfo.InvariantCulture);
                placePostion.w = int.Parse(infoTemp[3]);
                allPosition.Add(placePostion);
            }
        }

        // position5 follows the same pattern, so its list index matches its field number only when
        // all four earlier fields were valid.
        if (!string.IsNullOrEmpty(position5))
        {
            string[] infoTemp = position5.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            if (infoTemp != null && infoTemp.Length == 4)
            {
                Vector4 placePostion = Vector4.zero;
                placePostion.x = float.Parse(infoTemp[0], CultureInfo.InvariantCulture);
                placePostion.y = float.Parse(infoTemp[1], CultureInfo.InvariantCulture);
                placePostion.z = float.Parse(infoTemp[2], CultureInfo.InvariantCulture);
                placePostion.w = int.Parse(infoTemp[3]);
                allPosition.Add(placePostion);
            }
        }

        // position6 gets the same parsing and is appended only when it has exactly four parts.
        if (!string.IsNullOrEmpty(position6))
        {
            string[] infoTemp = position6.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            if (infoTemp != null && infoTemp.Length == 4)
            {
                Vector4 placePostion = Vector4.zero;
                placePostion.x = float.Parse(infoTemp[0], CultureInfo.InvariantCulture);
                placePostion.y = float.Parse(infoTemp[1], CultureInfo.InvariantCulture);
                placePostion.z = float.Parse(infoTemp[2], CultureInfo.InvariantCulture);
                placePostion.w = int.Parse(infoTemp[3]);
                allPosition.Add(placePostion);
            }
        }

        // position7 follows the same parsing and skip rule as the earlier fields.
        if (!string.IsNullOrEmpty(position7))
        {
            string[] infoTemp = position7.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            if (infoTemp != null && infoTemp.Length == 4)
            {
                Vector4 placePostion = Vector4.zero;
                placePostion.x = float.Parse(infoTemp[0], CultureInfo.InvariantCulture);
                placePostion.y = float.Parse(infoTemp[1], CultureInfo.InvariantCulture);
                placePostion.z = float.Parse(infoTemp[2], CultureInfo.InvariantCulture);
                placePostion.w = int.Parse(infoTemp[3]);
                allPosition.Add(placePostion);
            }
        }

        // position8 gets the same parsing; its w value decides which group
        // SeparatePlacePositionWithGround puts it in.
        if (!string.IsNullOrEmpty(position8))
        {
            string[] infoTemp = position8.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            if (infoTemp != null && infoTemp.Length == 4)
            {
                Vector4 placePostion = Vector4.zero;
                placePostion.x = float.Parse(infoTemp[0], CultureInfo.InvariantCulture);
                placePostion.y = float.Parse(infoTemp[1], CultureInfo.InvariantCulture);
                placePostion.z = float.Parse(infoTemp[2], CultureInfo.InvariantCulture);
                placePostion.w = int.Parse(infoTemp[3]);
                allPosition.Add(placePostion);
            }
        }

        // position9 follows the same parsing and ordering rule.
        if (!string.IsNullOrEmpty(position9))
        {
            string[] infoTemp = position9.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            if (infoTemp != null && infoTemp.Length == 4)
            {
                Vector4 placePostion = Vector4.zero;
                placePostion.x = float.Parse(infoTemp[0], CultureInfo.InvariantCulture);
                placePostion.y = float.Parse(infoTemp[1], CultureInfo.InvariantCulture);
                placePostion.z = float.Parse(infoTemp[2], CultureInfo.InvariantCulture);
                placePostion.w = int.Parse(infoTemp[3]);
                allPosition.Add(placePostion);
            }
        }

        // position10 gets the same four-part parsing.
        if (!string.IsNullOrEmpty(position10))
        {
            string[] infoTemp = position10.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            if (infoTemp != null && infoTemp.Length == 4)
            {
                Vector4 placePostion = Vector4.zero;
                placePostion.x = float.Parse(infoTemp[0], CultureInfo.InvariantCulture);
                placePostion.y = float.Parse(infoTemp[1], CultureInfo.InvariantCulture);
                placePostion.z = float.Parse(infoTemp[2], CultureInfo.InvariantCulture);
                placePostion.w = int.Parse(infoTemp[3]);
                allPosition.Add(placePostion);
            }
        }

        // position11 follows the same rules as position1.
        if (!string.IsNullOrEmpty(position11))
        {
            string[] infoTemp = position11.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            if (infoTemp != null && infoTemp.Length == 4)
            {
                Vector4 placePostion = Vector4.zero;
                placePostion.x = float.Parse(infoTemp[0], CultureInfo.InvariantCulture);
                placePostion.y = float.Parse(infoTemp[1], CultureInfo.InvariantCulture);
                placePostion.z = float.Parse(infoTemp[2], CultureInfo.InvariantCulture);
                placePostion.w = int.Parse(infoTemp[3]);
                allPosition.Add(placePostion);
            }
        }

        // position12 follows the same rules; its w value is whatever integer the string holds, not
        // limited to the PlaceType values.
        if (!string.IsNullOrEmpty(position12))
        {
            string[] infoTemp = position12.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            if (infoTemp != null && infoTemp.Length == 4)
            {
                Vector4 placePostion = Vector4.zero;
                placePostion.x = float.Parse(infoTemp[0], CultureInfo.InvariantCulture);
                placePostion.y = float.Parse(infoTemp[1], CultureInfo.InvariantCulture);
                placePostion.z = float.Parse(infoTemp[2], CultureInfo.InvariantCulture);
                placePostion.w = int.Parse(infoTemp[3]);
                allPosition.Add(placePostion);
            }
        }

        // position13 gets the same parsing and skip rule.
        if (!string.IsNullOrEmpty(position13))
        {
            string[] infoTemp = position13.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            if (infoTemp != null && infoTemp.Length == 4)
            {
                Vector4 placePostion = Vector4.zero;
                placePostion.x = float.Parse(infoTemp[0], CultureInfo.InvariantCulture);
                placePostion.y = float.Parse(infoTemp[1], CultureInfo.InvariantCulture);
                placePostion.z = float.Parse(infoTemp[2], CultureInfo.InvariantCulture);
                placePostion.w = int.Parse(infoTemp[3]);
                allPosition.Add(placePostion);
            }
        }

        // position14 follows the same rules as the earlier fields.
        if (!string.IsNullOrEmpty(position14))
        {
            string[] infoTemp = position14.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            if (infoTemp != null && infoTemp.Length == 4)
            {
                Vector4 placePostion = Vector4.zero;
                placePostion.x = float.Parse(infoTemp[0], CultureInfo.InvariantCulture);
                placePostion.y = float.Parse(infoTemp[1], CultureInfo.InvariantCulture);
                placePostion.z = float.Parse(infoTemp[2], CultureInfo.InvariantCulture);
                placePostion.w = int.Parse(infoTemp[3]);
                allPosition.Add(placePostion);
            }
        }

        // position15 is the last field read, so no more than fifteen points can ever be produced.
        if (!string.IsNullOrEmpty(position15))
        {
            string[] infoTemp = position15.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            if (infoTemp != null && infoTemp.Length == 4)
            {
                Vector4 placePostion = Vector4.zero;
                placePostion.x = float.Parse(infoTemp[0], CultureInfo.InvariantCulture);
                placePostion.y = float.Parse(infoTemp[1], CultureInfo.InvariantCulture);
                placePostion.z = float.Parse(infoTemp[2], CultureInfo.InvariantCulture);
                placePostion.w = int.Parse(infoTemp[3]);
                allPosition.Add(placePostion);
            }
        }

        // The cache is always a fresh list, empty when no string was valid, so this method never
        // returns null.
        positionPlaceList = new List<Vector4>();
        if (allPosition.Count > 0)
        {
            positionPlaceList.AddRange(allPosition);
        }
        return positionPlaceList;
    }

    //按序号获取位置
    public Vector3 GetPlacePosition(int index)
    {
        // Goes through GetPlacePositionList, so the strings are parsed on the first call of any of
        // these methods.
        List<Vector4> placeList = GetPlacePositionList();
        // With no points at all Vector3.zero is returned, as RandomPosition does.
        if (placeList.Count == 0)
        {
            return Vector3.zero;
        }
        // The index is 1-based; anything outside 1 to Count falls back to the first point, so with
        // three points index 4 or 0 both return point 1 and index 3 returns point 3.
        if (index > placeList.Count || index < 1)
        {
            index = 1;
        }
        Vector4 target = placeList[index - 1];
        return new Vector3(target.x, target.y, target.z);
    }

    //按分类生成道具放置位置
    public Dictionary<int, List<Vector3>> SeparatePlacePositionWithGround()
    {
        if (positionPlaceDic != null)
        {
            return positionPlaceDic;
        }

        // Makes sure the parsed list exists; GetPlacePositionList would return its cache anyway.
        if (positionPlaceList == null)
        {
            positionPlaceList = GetPlacePositionList();
        }

        positionPlaceDic = new Dictionary<int, List<Vector3>>();

        List<Vector3> temp = null;
        Vector3 position = Vector3.zero;
        // Groups by the truncated integer of w: points with types 0, 1, 0 give {0: [p1, p3], 1:
        // [p2]}, keeping field order inside each group.
        foreach (Vector4 item  in positionPlaceList)
        {
            if (!positionPlaceDic.ContainsKey((int) item.w))
            {
                temp = new List<Vector3>();
                positionPlaceDic.Add((int) item.w, temp);
            }
            // Vector3 is a struct, so each Add stores a copy of the local's current value and
            // later changes to the local do not alter earlier entries.
            position.x = item.x;
            position.y = item.y;
            position.z = item.z;
            positionPlaceDic[(int) item.w].Add(position);
        }

        return positionPlaceDic;
    }


    //随机获取放置点
    public Vector3 RandomPosition(bool isClif)
    {//随机获取位置按部分随机

        Vector3 result = Vector3.zero;
        int index = 0;
        // With isClif true the draw is over the whole list, whatever each point's type, not over
        // the Clif group.
        if (isClif)
        {
            if (positionPlaceList == null)
            {
                positionPlaceList = GetPlacePositionList();
            }
            // The drawn index is 0-based and shifted by one for the 1-based GetPlacePosition; a
            // value outside the range falls back to the first point, and an empty list gives
            // Vector3.zero.
            index = CoreUtility.Random(0.0f, positionPlaceList.Count - 1);
            result = GetPlacePosition(index + 1);
        }
        else
        {
            if (positionPlaceDic == null)
            {
                positionPlaceDic = SeparatePlacePositionWithGround();
            }

            List<Vector3> list = null;
            // Otherwise only the Air points are used. If there are none, Vector3.zero is
            // returned.
            if (positionPlaceDic.ContainsKey((int)PlaceType.Air))
            {
                list = positionPlaceDic[(int)PlaceType.Air];
            }
            if (list != null)
            {
                // The same CoreUtility.Random call picks within the Air group; list is non-null
                // only when at least one Air point was added, so it is never empty here.
                index = CoreUtility.Random(0.0f, list.Count - 1);
                result = list[index];
            }
        }
        return result;
    }
}
