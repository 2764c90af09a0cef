/*
 * Keeps a single MonoBehaviour alive across scenes. On Awake it initializes the game-center SDK,
 * the log sender and the AG SDK. It receives string callbacks: log switch data goes to
 * GameCenterLogSender, and a puzzle reply with state and data both 1 adds a card to the in-game
 * notice panel.
 */
using UnityEngine;
using LitJson;

public class SDKLinkUI : MonoBehaviour
{
	public static SDKLinkUI Instance;
	
	private static string TAG = "SDKLinkUI";
	
	void Awake()
	{
		if (Instance != null)
		{
			Destroy(gameObject);
			return;
		}
		
		Instance = this;
		DontDestroyOnLoad(gameObject);
		
		// Instance is set before this point. That matters because GameCenterLogSender.Init, off
		// Android, calls back through SDKLinkUI.Instance.
		GameCenterSDK.Instance.initSDK();
		GameCenterLogSender.Instance.Init ();
		AGSDKApi.Instance.initSDK ();
	}
	
	public void onGotInitLog(string data) { //百度log开关
		GameCenterLogSender.Instance.onGotInitLog (data);
	}
	
	public void onGotPuzzlePiecesCB(string data) {
		if(data.Length == 0) 
		{
			return;
		}
		Log.Error("{0}___onGotInitLog : {1}", TAG, data);
		
		JsonData jd = LitJson.JsonMapper.ToObject(data);
		// The card is added only when the notice panel exists.
		if(jd["state"] + "" == "1" && jd["data"] + "" == "1" && InGameNoticePanel.Instance != null)
		{
			InGameNoticePanel.Instance.Add16thCard ();
		}
	}
}
