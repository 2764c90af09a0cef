using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Common.Mall;
using Assets.Scripts.Common.ResNew;
using Assets.Scripts.Config;
using Assets.Scripts.Common.Resource;
using Assets.Scripts.Common.Util;
using Assets.Scripts.UI;
using Assets.Scripts.Network;
using Assets.Scripts.Character;
using Assets.Scripts.CharacterModel;
using Assets.Scripts.LevelComponent._CircularRound._Meter;

using CodeStage.AntiCheat.ObscuredTypes;
using Holoville.HOTween;
using Holoville.HOTween.Path;
using PathologicalGames;
using Assets.Scripts.PlayerComponent._Util;

/// <summary>
/// Level tool panel; both request methods currently do nothing.
/// </summary>
class LevelGMPanel : MonoBehaviour {

    public List<LevelGMItemCreator> creators;
    public UIInput      level;
    public UIInput      result;

    public void GMTollGateResultNotifyRequest() { }
    public void GMOpenAllMissionRequest() { }

}
