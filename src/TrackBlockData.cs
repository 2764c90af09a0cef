/*
 * Holds the path and rendering data for a track block model. CreateData looks under the model's
 * general_path child for nodes named path_0, path_1 and so on, and stores each node's position
 * relative to the model. It also keeps the last node's local Y rotation, collects the renderers
 * with shadows turned off, and sums the gaps between consecutive points into EstimatedPathLength.
 * CreateData must run before these fields are read, because Awake only caches the transform.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 轨道段数据类
/// 这个类存放在挂有TrackBlock对象上，作为说明这个类的数据，并提供查询它数据的接口
/// </summary>
class TrackBlockData : MonoBehaviour
{
    /// <summary>
    /// 轨迹空间转向向量
    /// 转向空间向量，三个值为一组，包含世界坐标点、角度（Y轴）、
    /// 速度倍率(角度为负数时判定为障碍编辑器预留的速度倍率字段)
    /// </summary>
    public List<Vector3> TrackBlockLocalVectors;
    /// <summary>
    /// Local Y Euler angle of the last path node found; it is left unchanged when no node is found.
    /// </summary>
    public float LastLocalYRotate;
    /// <summary>
    /// Sum of the straight-line distances between consecutive path points. For example, the points
    /// (0,0,0), (3,4,0) and (3,4,5) give 5 + 5 = 10.
    /// </summary>
    public float EstimatedPathLength;//轨道段长度（通过纹理计算而得）
    public List<Renderer> TrackBlockRenderers;
    public GameObject ImportGameObj;

    private Transform cacheTransform;
    public PrefabPool pool;

    void Awake()
    {
        cacheTransform = this.gameObject.transform;
    }


    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// 搜集数据,这里配置的数据必须引出到树叶节点
    /// </summary>
    /// <param name="importModel"></param>
    public void CreateData(GameObject importModel)
    {
        if (TrackBlockLocalVectors == null)
        {
            TrackBlockLocalVectors = new List<Vector3>();
        }
        // Clearing the list makes repeated calls rebuild it instead of appending to it.
        TrackBlockLocalVectors.Clear();

        GameObject pathGameObject = CoreUtility.findGameObject(importModel, "general_path");
        // Without a general_path child the list stays empty and EstimatedPathLength ends at 0.
        if (pathGameObject != null)
        {
            FindLocationPath(importModel.transform.position, pathGameObject, "path_{0}", ref TrackBlockLocalVectors, ref LastLocalYRotate);
        }

        if (TrackBlockRenderers == null)
        {
            TrackBlockRenderers = new List<Renderer>();
        }

        Renderer[] renders = importModel.GetComponentsInChildren<Renderer>();
        if (renders != null)
        {
            // The list is cleared and refilled. Every renderer found has shadows turned off.
            TrackBlockRenderers.Clear();
            foreach (Renderer r in renders)
            {
                if (r == null)
                {
                    continue;
                }
                r.castShadows = false;
                r.receiveShadows = false;
                TrackBlockRenderers.Add(r);
            }
        }
        EstimatedPathLength = 0;
        // With fewer than two points there is no segment, so the length stays 0.
        if (TrackBlockLocalVectors != null && TrackBlockLocalVectors.Count > 1)
        {
            Vector3 position1;
            Vector3 position2;

            for (int i = 1; i < TrackBlockLocalVectors.Count; i++)
            {
                position1 = TrackBlockLocalVectors[i - 1];
                position2 = TrackBlockLocalVectors[i];
                EstimatedPathLength += Vector3.Distance(position1, position2);
            }
        }
    }

    /// <summary>
    /// Indices are probed from 0 upward and the search stops at the first missing name. A gap such
    /// as path_0, path_1, path_3 yields only two points.
    /// </summary>
    private void FindLocationPath(Vector3 origin, GameObject go, string formatString,
        ref List<Vector3> locations, ref float lastYRot)
    {
        int i = 0;
        string nodeName = string.Format(formatString, i);
        Transform t = CoreUtility.findTransform(go.transform, nodeName);
        while (t != null)
        {
            // Subtracting the origin removes only the model's world position; the model's rotation
            // and scale still affect the stored points.
            locations.Add(t.position - origin);
            lastYRot = t.localEulerAngles.y;
            i++;

            nodeName = string.Format(formatString, i);
            t = CoreUtility.findTransform(go.transform, nodeName);
        }
    }
}
