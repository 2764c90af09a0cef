/*
 * Declares a panel type that adds nothing to PanelBase.
 */
using UnityEngine;
using Assets.Scripts.Item;
using Assets.Scripts.PlayerComponent;

public class ResultPanel : PanelBase
{
}
