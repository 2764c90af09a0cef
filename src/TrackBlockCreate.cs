/*
 * Test component that loads configs and shared resources on Start, then builds the blocks of
 * segment 103 as a chain each time its Create button is pressed.
 */
using UnityEngine;
using Assets.Scripts.Config;
using System.Collections.Generic;
public class TrackBlockCreate : MonoBehaviour {

    private List<int> segmentList;
    private TrackBlock root;
    // Use this for initialization
    void Start ()
    {
        ConfigManager.LoadAllConfig();
        TSingleton<PrefabManager>.Instance.LoadResources();

        EffectUnit.LoadResource();
        ItemBlockRoot.LoadResource();
        TrackBlock.LoadResource();
        GeneralItem.LoadResource();
    }

    void Update ()
    {

    }

    void OnGUI()
    {
        if (GUI.Button(new Rect(0, 50, 50, 50), "Create"))
        {
            TrackBlockSegmentConfig segmentConfig = ConfigManager.GetTrackBlockSegmentConfig(103);
            segmentList = segmentConfig.GetBlockTypeOfTrackBlockSegment();
            for(int i = 0;i < segmentList.Count ; i++)
            {
                // The first block is instantiated alone and each later one is attached to the
                // latest, so root ends as the segment's last block.
                if(i == 0)
                {
                    root = TrackBlock.InstantiateTrackBlock(segmentList[0], 0);
                }
                else
                {
                    root = root.AttachTrackBlock(segmentList[i], 0);
                }
            }


        }

    }

    void LoadRes()
    {
        
            
    }
}
