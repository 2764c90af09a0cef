using UnityEngine;
using Assets.Scripts.Item;
using Assets.Scripts.Record;
using Assets.Scripts.PlayerComponent;
using Assets.Scripts.PlayerComponent._NetWork;

/// <summary>
/// Result screen with no members of its own; everything comes from PanelBase.
/// </summary>
public class ResultPanel : PanelBase
{
}
