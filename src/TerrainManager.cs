/*
 * Builds a road segment. It picks a random terrain config from the 2D or 3D list and instantiates
 * its prefab from Resources at the origin. It then fills each numbered node under the prefab's
 * node object with a randomly chosen block prefab.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Config;
using UnityEngine;

public class TerrainManager : MonoBehaviour{

	public static TerrainManager Instance = null;


	List<TerrainConfig> terrianList2D;

	List<TerrainConfig> terrianList3D;

	TerrainConfig currentTerrianConfig;

	GameObject currentobj;

    public void GetTerrianConfig()
    {

    }

    public GameObject InitCurrentTerrian(int level,int currentSpeed,int roadType, int view)
    {
       
        // View 2 uses the 2D list; any other view uses the 3D list.
        if (view == 2)
            {
                // With one entry the upper bound becomes 0 and Random.Range(0, 0) returns 0; with
                // three entries, Range(0, 3) yields 0 to 2, so every entry can be picked.
                int tcount = terrianList2D.Count - 1 > 0 ? terrianList2D.Count : 0;

                int tid = UnityEngine.Random.Range(0, tcount);

                currentTerrianConfig = terrianList2D[tid];
            }
        else
        {
            int tcount = terrianList3D.Count - 1 > 0 ? terrianList3D.Count : 0;

            int tid = UnityEngine.Random.Range(0, tcount);

            currentTerrianConfig = terrianList3D[tid];
        }
        GameObject loadedIObj = Resources.Load("Road/" + currentTerrianConfig.name) as GameObject;
        GameObject terrian = UnityEngine.Object.Instantiate(loadedIObj, Vector3.zero, Quaternion.identity) as GameObject;
        InitCurrentTerrianBlock(terrian, level, currentSpeed, roadType, view);

        return terrian;
    }



    public void InitCurrentTerrianBlock(GameObject obj,  int level, int currentSpeed, int roadType, int view) 
    {
        // Without a child called node, the block step is skipped.
        GameObject terrian = CoreUtility.findGameObject(obj, "node");

        if (terrian == null)
        {
            return;
        }
        string[] fstring;
        Transform tranList = terrian.transform;
        foreach (Transform tran in tranList) 
        {
            // A child whose name contains node is parsed by the text after its first underscore,
            // so node_3 asks for block configs for slot 3 at the given level, speed, road type and
            // view.
            if (tran.name.Contains("node"))
            {
                char[] alis = { '_' };
                fstring = tran.name.Split(alis);
                int num = Int32.Parse(fstring[1]);
                List<TerrianBlockConfig> list = Assets.Scripts.Config.ConfigManager.getTerrainBlockConfig(num, level, currentSpeed, roadType, view);
                // An empty config list stops the whole method: children handled earlier keep their
                // blocks and later ones get none.
                if (list.Count <= 0)
                {
                    Log.Error("bolck list is null");
                    return;
                }
				int bcount = list.Count - 1 > 0 ? list.Count : 0;

				int bid = UnityEngine.Random.Range(0, bcount);

                TerrianBlockConfig bconfig = list[bid];


                GameObject loadedIObj = Resources.Load("Road/Block/" + bconfig.name) as GameObject;
                UnityEngine.Debug.Log("name: " + bconfig.name);
                GameObject terrianBlock = UnityEngine.Object.Instantiate(loadedIObj, Vector3.zero, Quaternion.identity) as GameObject;
                // The block is parented to the node, centred on it at unit scale and given the
                // node's layer.
                terrianBlock.transform.parent = tran;

                terrianBlock.transform.localPosition = Vector3.zero;
                terrianBlock.transform.localScale = Vector3.one;
				terrianBlock.layer = tran.gameObject.layer;


            }
        }
    }


	void Awake() 
	{

	}

	

}
