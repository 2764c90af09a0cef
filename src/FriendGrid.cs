using UnityEngine;

/// <summary>
/// Friend row holding references to its name, sex, icon and score objects; it sets no data of its
/// own.
/// </summary>
class FriendGrid : BaseGrid
{
    protected GameObject NameOBJ;
    protected GameObject SexOBJ;
    protected GameObject IconOBJ;
    protected GameObject ScoreOBJ;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
