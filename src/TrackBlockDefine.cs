/*
 * Defines constants, id-range enums and an item struct for track blocks, plus GetUseViewType,
 * which classifies a block by the range its TrackType falls in. Each range is marked by Start and
 * End sentinel members that lie outside the range itself.
 */
using UnityEngine;
using System;

internal class TrackBlockDefine
{
    /// <summary>
    /// Format string whose {0} slot is filled by callers to form a prefab path.
    /// </summary>
    public const string TRACK_BLOCK_PREFAB_PATH = "Prefab/Environment/TrackBlock/{0}";
    public const string TRACK_BLOCK_POOL_NAME = "TrackBlock";
    /// <summary>
    /// Tells whether a block is viewed in 2D, in 3D, or switches between the two.
    /// </summary>
    public enum UseViewType
    {
        None = 0,
        UseView_2D = 1,//不是3D视窗
        UseView_3D = 2,//视窗是看向3D的
        UseView_Switch = 3,//需要变换视窗
    }
    //2D和3D的id段跟MapId字段健全不允许超出段内。
    public enum TrackBlockStyle
    {
        None = 0,
        /// <summary>
        /// The Start and End members are exclusive bounds: the 2D styles run from 1001 to 1005 and
        /// the 3D styles from 2001 to 2003.
        /// </summary>
        _2dStyleStart = 1000,
        Style_Chinese = 1001,
        Style_MushRoom = 1002,
        Style_Sky = 1003,
        Style_Cabbage = 1004,
        Style_Underground = 1005,
        _2dStyleEnd = 1006,
        _3dStyleStart = 2000,
        Style_Slideway = 2001,
        Style_Straight = 2002,
        Style_Ropeway = 2003,
        _3dStyleEnd = 2004,
    }
    public enum TrackBlockType
    {
        None = 0,
        _2dTrackBlockStart = 1000,
        _2dFlat = 1001,
        _2dClif = 1002,
        _2dFloatBrick = 1003,
        _2dCompressionSpring = 1004,
        _2dMissile = 1005,
        _2dTeaPot = 1006,
        _2dSensor = 1007,
        _2dElectryte = 1008,
        _2dBlockDiffer = 1009,
        _2dHangingItem = 1010,
        _2dCurveLineItem = 1011,
        _2dBlockDifferUp = 1012,
        _2dFloatingBrick = 1013,
        _2dBlockDiffer_2 = 1014,
        _2dMoony = 1016,
        _2dTrackBlockEnd = 1017,
        _3dTrackBlockStart = 2000,
        _3dStraightEntrance = 2001,
        _3dStraight = 2002,
        _3dStraightBlock = 2003,
        _3dSlidewayStraightEntrance = 2004,
        _3dSlidewayStraight = 2005,
        _3dSlidewayBambooStraight = 2006,
        _3dSlidewayCurve = 2007,
        _3dSlidewayCurve_L = 2008,
        _3dSlidewayStraightStart = 2009,
        _3dSlidewayStraightEnd = 2010,
        _3dEnd = 2011,
        _3dTrackBlockEnd = 2012,
        /// <summary>
        /// Switch blocks 3001 and 3002 are the only values classified as UseView_Switch.
        /// </summary>
        _SwitchBlockStart = 3000,
        _Begin3DTo2D = 3001,
        _Begin2DTo3D = 3002,
        _SwitchBlockEnd = 3003,
        /// <summary>
        /// Tutorial ids from 4000 to 4002 fall outside every range tested by GetUseViewType, so
        /// Toturial yields None.
        /// </summary>
        ToturialStart = 4000,
        Toturial = 4001,
        ToturialEnd = 4002
    }

    /// <summary>
    /// Pairs an item id with the position where that item is placed.
    /// </summary>
    public struct CacheAddItemStruct
    {
        public int itemId;
        public Vector3 position;
    }
    public static UseViewType GetUseViewType(TrackBlock tb)
    {
        UseViewType ut = UseViewType.None;
        if (tb != null)
        {
            TrackBlockType p = tb.TrackType;
            // The comparisons are strict. For example, _2dFlat (1001) gives UseView_2D, while the
            // sentinels _2dTrackBlockStart (1000) and _3dTrackBlockEnd (2012) match no range and
            // yield None. A null block also yields None.
            if ((int)p > (int)TrackBlockType._2dTrackBlockStart && (int)p < (int)TrackBlockType._2dTrackBlockEnd)
            {
                ut = UseViewType.UseView_2D;
            }
            else if ((int)p > (int)TrackBlockType._3dTrackBlockStart && (int)p < (int)TrackBlockType._3dTrackBlockEnd)
            {
                ut = UseViewType.UseView_3D;
            }
            else if ((int)p > (int)TrackBlockType._SwitchBlockStart && (int)p < (int)TrackBlockType._SwitchBlockEnd)
            {
                ut = UseViewType.UseView_Switch;
            }
        }

        return ut;
    }
}
