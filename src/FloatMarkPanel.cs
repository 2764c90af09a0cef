/*
 * Pops a floating score sprite above the player and flies it to the in-game score label.
 * createFloatMark does nothing in traditional mode, lazily finds the UI and game cameras, and maps
 * the player's world position into UI space through caculateScreenPos.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts.Config;
public class FloatMarkPanel : PanelBase {

    [HideInInspector]
    public static FloatMarkPanel Instance = null;
    public GameObject UIPrefab;
	
	int allMark =0;
	private Transform[] paths = new Transform[0];
	
	Camera uiCamera;
	Camera inGameCamera;
    
	public override void Awake()
	{
		Instance = this;
		base.Awake();
	}
	
	void init()
    {
		if(uiCamera == null)
			uiCamera = GameObject.FindGameObjectWithTag("NGUICamera").camera;
		if(inGameCamera == null)
			inGameCamera = GameCameraController.Instance.camera;
	}
	
	public override bool ShowPanel(bool canVisible = true,bool isPlayTween=false,int tweengroup=0)
	{
		bool success = base.ShowPanel(canVisible,isPlayTween,tweengroup);
		if(canVisible == true){
		}
        
		return success;
	}
	
	public void createFloatMark(int mark)
	{
        if (GameController.Instance.IsInGameMode(MissionType.TRADITIONAL_TYPE))
        {
            return;
        }

        init();
        
	    UISprite UI = NGUITools.AddChild(this.gameObject,UIPrefab).GetComponent<UISprite>();
        // The sprite name comes from the mark, e.g. 5 selects ingame_addscore_5.
        UI.spriteName = "ingame_addscore_" + mark.ToString();
        UI.transform.position = caculateScreenPos(GamePlayer.Instance.gameObject.transform.position+new Vector3(0 , 1 , 0));
        paths = new Transform[] { this.transform, InGamePanel.Instance.markLab.transform};
		Hashtable tb = new Hashtable();
		tb.Add("path",paths);
		tb.Add("easeType",iTween.EaseType.linear);
		tb.Add("time",0.8f);
		tb.Add("delay",0.5f);
		// The move waits 0.5 s and runs 0.8 s, so the 1.3 s destroy delay below removes the sprite
		// just as it reaches the label.
		iTween.MoveTo(UI.gameObject, tb);
		
        GameObject.Destroy(UI.gameObject , 1.3f);
	}
    
    public Vector3 caculateScreenPos(Vector3 inGamePosition)
    {
        // World point to screen pixels through the game camera, then back to world through the UI
        // camera, with z flattened to 0 for the UI plane.
        Vector3 screenPos = inGameCamera.WorldToScreenPoint(inGamePosition);
        Vector3 uiPos = uiCamera.ScreenToWorldPoint(screenPos);
        uiPos.z = 0;
        return uiPos;
    }
}
