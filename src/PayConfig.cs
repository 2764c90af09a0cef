/*
 * Maps charge ids to prices. The table is filled once, on the first Instance read.
 */
using System.Collections.Generic;
using UnityEngine;

public class PayConfig
{
	private Dictionary<int, int> payDict = new Dictionary<int, int>();
	
	private static PayConfig mInstance = null;
	public static PayConfig Instance {
		get {
			if (mInstance == null) {
				mInstance = new PayConfig ();
				mInstance.init();
			}
			return mInstance;
		}
	}
	
	private void init()
	{
		//综合商店
		payDict.Add(1, 2);
		payDict.Add(2, 6);
		payDict.Add(3, 12);
		payDict.Add(4, 20);
		payDict.Add(5, 30);
	}
	
	public int Price (int id) {
		// Throws KeyNotFoundException for any id other than 1 to 5.
		return payDict [id];
	}
}
