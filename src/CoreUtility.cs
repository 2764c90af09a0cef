/*
 * Stateless helpers shared across the game: recursive search, collection, destruction and layer
 * setting over a Transform hierarchy; parsing of delimited integer strings; inclusive random
 * ranges and a weighted pick that can avoid repeating the last result; and conversions between
 * world, viewport, screen and NGUI coordinates. Every method is static and keeps nothing between
 * calls, so they can be called in any order. The hierarchy helpers recurse depth-first through
 * GetChild.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 常用工具:节点查找、层设置、字符串解析、随机数、距离与坐标换算
/// </summary>
public static class CoreUtility
{
    /// <summary>
    /// 在parent的子孙节点(含隐藏的)里按名字查找,名字也可以是"a/b/c"路径;找不到返回null
    /// </summary>
    public static GameObject findGameObject(GameObject parent, string name)
    {
        if (parent == null)
        {
            return null;
        }
        Transform t = findTransform(parent.transform, name);
        return t != null ? t.gameObject : null;
    }

    public static Transform findTransform(Transform parent, string name)
    {
        if (parent == null)
        {
            return null;
        }
        // FindChild looks only at direct children, resolving a path from this level; deeper nodes
        // are reached by the recursion below, so the first child's whole subtree is searched
        // before the second child.
        Transform t = parent.FindChild(name);
        if (t != null)
        {
            return t;
        }
        for (int i = 0; i < parent.childCount; i++)
        {
            t = findTransform(parent.GetChild(i), name);
            if (t != null)
            {
                return t;
            }
        }
        return null;
    }

    /// <summary>
    /// 所有子孙节点,不含自己
    /// </summary>
    public static List<Transform> GetAllChildren(GameObject go)
    {
        List<Transform> list = new List<Transform>();
        AddChildren(go.transform, list);
        return list;
    }

    /// <summary>
    /// Pre-order: each child is added before its own descendants, e.g. a with children b(c) and d
    /// gives [b, c, d].
    /// </summary>
    static void AddChildren(Transform parent, List<Transform> list)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            list.Add(child);
            AddChildren(child, list);
        }
    }

    /// <summary>
    /// 立即销毁go下的所有子节点,go自己保留
    /// </summary>
    public static void DestroyAllChildrenImmediate(GameObject go)
    {
        Transform t = go.transform;
        // Runs backwards because DestroyImmediate removes the child at once and shifts later
        // indices down; a forward loop would skip every other child.
        for (int i = t.childCount - 1; i >= 0; i--)
        {
            Object.DestroyImmediate(t.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// 设置节点及其全部子孙的层
    /// </summary>
    public static void setGameObject_layer(Transform t, int layer)
    {
        t.gameObject.layer = layer;
        for (int i = 0; i < t.childCount; i++)
        {
            setGameObject_layer(t.GetChild(i), layer);
        }
    }

    /// <summary>
    /// 按分隔符拆成整数列表,空段忽略,例如"1|2|"得到[1,2]
    /// </summary>
    public static List<int> ParseStringToIntList(string s, params char[] separators)
    {
        List<int> list = new List<int>();
        if (string.IsNullOrEmpty(s))
        {
            return list;
        }
        string[] parts = s.Split(separators, System.StringSplitOptions.RemoveEmptyEntries);
        foreach (string part in parts)
        {
            // Trim lets " 2" parse; a segment that is not a number, such as "x", makes int.Parse
            // throw FormatException.
            list.Add(int.Parse(part.Trim()));
        }
        return list;
    }

    /// <summary>
    /// [min,max]之间的随机整数,两端都可能取到
    /// </summary>
    public static int Random(int min, int max)
    {
        // The int Range excludes its upper end, hence max + 1: Random(1, 3) calls Range(1, 4) and
        // yields 1, 2 or 3.
        return UnityEngine.Random.Range(min, max + 1);
    }

    /// <summary>
    /// [min,max]之间的随机数四舍五入取整,两端都可能取到,可直接做0到Count-1的下标
    /// </summary>
    public static int Random(float min, float max)
    {
        // Rounding halves the chance of each end: for (0, 2), a 0 comes from [0, 0.5), a 1 from
        // [0.5, 1.5) and a 2 from [1.5, 2].
        return Mathf.RoundToInt(UnityEngine.Random.Range(min, max));
    }

    /// <summary>
    /// 按权重随机选一个下标。noRepeat为true时不选lastIndex(避免与上次相同),
    /// 除非其它下标的权重都是0
    /// </summary>
    public static int Random(List<int> weights, int lastIndex, bool noRepeat)
    {
        if (weights == null || weights.Count == 0)
        {
            return 0;
        }
        // -1 matches no index, so without noRepeat every weight counts; negative weights count as
        // zero.
        int skip = noRepeat ? lastIndex : -1;
        int total = 0;
        for (int i = 0; i < weights.Count; i++)
        {
            if (i != skip)
            {
                total += Mathf.Max(0, weights[i]);
            }
        }
        if (total <= 0)
        {
            // With no index left to exclude, the pick falls back to uniform over all indices.
            if (skip < 0 || skip >= weights.Count)
            {
                return Random(0, weights.Count - 1);
            }
            skip = -1;
            // total is still 0 here, so this sum is just the skipped index's weight; e.g. [0, 0,
            // 4] with lastIndex 2 returns 2 despite noRepeat.
            for (int i = 0; i < weights.Count; i++)
            {
                total += Mathf.Max(0, weights[i]);
            }
            if (total <= 0)
            {
                return Random(0, weights.Count - 1);
            }
        }
        // Weights are subtracted until r goes negative: [3, 0, 5] with lastIndex 2 gives total 3
        // and r in 0..2, so always index 0; on this path a zero weight is never picked.
        int r = UnityEngine.Random.Range(0, total);
        for (int i = 0; i < weights.Count; i++)
        {
            if (i == skip)
            {
                continue;
            }
            r -= Mathf.Max(0, weights[i]);
            if (r < 0)
            {
                return i;
            }
        }
        return weights.Count - 1;
    }

    /// <summary>
    /// 从from到to沿direction方向的距离,to在前方为正
    /// </summary>
    public static float DistanceInTwoPointsWithDirection(Vector3 from, Vector3 to, Vector3 direction)
    {
        // Only the direction's orientation matters: from the origin to (3, 4, 0) along (0, 10, 0)
        // gives 4; a zero direction gives 0.
        return Vector3.Dot(to - from, direction.normalized);
    }

    /// <summary>
    /// 点是否在摄像机的可见范围内(在摄像机前方且落在视口里)
    /// </summary>
    public static bool IsPointInCamera(Camera camera, Vector3 point)
    {
        Vector3 vp = camera.WorldToViewportPoint(point);
        // The z test drops points behind the camera, whose projected x and y can still land inside
        // 0..1.
        return vp.z > 0 && vp.x >= 0 && vp.x <= 1 && vp.y >= 0 && vp.y <= 1;
    }

    /// <summary>
    /// 场景世界坐标经主摄像机转到屏幕,再由NGUI摄像机转成UI世界坐标,z压到0
    /// </summary>
    public static Vector3 ChangeUnityWorldPosToNGUIPos(Vector3 worldPos)
    {
        Vector3 screenPos = Camera.main.WorldToScreenPoint(worldPos);
        // screenPos carries the main camera's depth as z, which ScreenToWorldPoint uses, so the z
        // of the result is reset afterwards.
        Vector3 uiPos = UICamera.currentCamera.ScreenToWorldPoint(screenPos);
        uiPos.z = 0f;
        return uiPos;
    }
}
