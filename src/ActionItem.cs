/*
 * Plain data holder pairing an integer type with two float values, miles and speed.
 */
using UnityEngine;


public class ActionItem
{
	public int type;
	public float miles;
	public float speed;
}
