/*
 * Returns a short random delay in seconds from a fixed set.
 */
using UnityEngine;

class Timer
{
	public static float GetTime()
	{
		int num = Random.Range(1, 3);
		switch(num)
		{
		case 1:
			return 0.2f;
		case 2:
			return 0.5f;
		case 3:
			return 1.5f;
		default:
			return 2;
		}
	}
}
