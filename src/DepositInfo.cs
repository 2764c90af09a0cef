/*
 * Plain data record holding a parent Transform, local position, duration and move flag, with no
 * logic.
 */
using UnityEngine;

internal class DepositInfo
{
    public Transform parentTran;
    public Vector3 localPos;

    public float duration;

    public bool isMove;
}
