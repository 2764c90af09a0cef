/*
 * Holds inspector-assigned references for the level GM tools: a list of level item creators and
 * two text inputs, one for the level and one for the result.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Config;
using Assets.Scripts.Network;
using Assets.Scripts.Character;

using Assets.Scripts.PlayerComponent._Util;

class LevelGMPanel : MonoBehaviour {

    public List<LevelGMItemCreator> creators;
    public UIInput      level;
    public UIInput      result;

    public void GMTollGateResultNotifyRequest() { }
    public void GMOpenAllMissionRequest() { }

}
