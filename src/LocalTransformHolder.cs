/*
 * Plain holder for a local position, rotation and scale, defaulting to the identity transform.
 */
using Assets.Scripts.Config;
using UnityEngine;

public class LocalTransformHolder
{
    public Vector3 localPosition = Vector3.zero;
    public Quaternion localRotate = Quaternion.identity;
    public Vector3 localScale = Vector3.one;
}
