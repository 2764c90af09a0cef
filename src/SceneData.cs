using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Snapshot of scene state: the current track block, segment and sky ids, active track blocks,
/// items and obstacles as id-position pairs, and the player and camera positions. Lists start empty
/// and vectors at zero, so a fresh instance holds no null lists.
/// </summary>
class SceneData
{
    //trackblock
    public int m_CurrentTrackBlockId;
    public int m_CurrentTrackBlockIndex;
    public int m_CurrentTrackSegment;
    public int m_SkyId;
    public List<IdPosition> m_ActiveTrackBlockList = new List<IdPosition>();
    public Vector3 m_FirstTrackBlockPosition = Vector3.zero;
    public Vector3 m_CurrentPosition = Vector3.zero;
    //Item
    public List<IdPosition> m_ActiveItemList = new List<IdPosition>();
    //player
    public Vector3 m_PlayerPosition = Vector3.zero;
    //camera
    public Vector3 m_CurrentCameraPosition = Vector3.zero;
    //obstacle
    public List<IdPosition> m_ActiveObstacleList = new List<IdPosition>();
}

/// <summary>
/// A struct, so an element read from one of the lists above is a copy, and changing it does not
/// change the stored entry.
/// </summary>
struct IdPosition
{
    public int Id;
    public Vector3 position;
    public IdPosition(int Id, Vector3 position)
    {
        this.Id = Id;
        this.position = position;
    }
}
