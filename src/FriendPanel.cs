using UnityEngine;
using System.Collections.Generic;
 
public class FriendPanel : PanelBase {
	

	[HideInInspector]
	public List<GameObject> grids = new List<GameObject>();

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	}
}
