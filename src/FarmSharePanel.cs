/*
 * Builds a share card from the finished run and hands it to the share flow. ShowPanel calls
 * InitWidgets, which rewinds the logo and button tweens, fills score, best and distance labels and
 * spawns the current character's avatar. OnShareClicked starts those tweens, OnLogoAnimFinished
 * starts Share.ShareTo on BackgroundWorker, and the IShare callbacks close the panel and reopen
 * the in-game result UI once data is ready or sharing completes.
 */
using UnityEngine;
using System;
using Assets.Scripts.Config;
using Assets.Scripts.PlayerComponent._Util;
using Assets.Scripts.PlayerComponent;

class FarmSharePanel : PanelBase, IShare
{
	public const string CLASS_NAME = "FarmSharePanel";
    public static FarmSharePanel Instance = null;

	public UILabel historyBest;
	public UILabel highScore;
	public UILabel distance;
	public Transform avatarContent;
	public UILabel nickName;
	public Transform btnContent;
    public Transform logoContent;

    public UILabel playerName;
    public UILabel gameName;

    public override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    public override bool ShowPanel(bool canVisible=true, bool isPlayTween = false, int tweengroup = 0)
    {
        bool success = base.ShowPanel(canVisible, isPlayTween, tweengroup);
        if (canVisible && success)
        {
            InitWidgets();
        }
        return success;
    }

	public void InitWidgets()
	{
		if(btnContent != null)	{
			// Rewinding the tweens puts the logo and buttons back at their start positions so the
			// next share plays them again.
			btnContent.GetComponent<TweenPosition>().ResetToBeginning();
		}
        if (logoContent != null) {
            logoContent.GetComponent<TweenPosition>().ResetToBeginning();
        }
		
		if(historyBest != null)	{
			historyBest.text = LocalTextController.GetLocalString("UI_history_high") + ": " + GamePlayer.Instance.HistoryHighScore;
		}
		if(highScore != null)	{
			highScore.text = string.Empty + GamePlayer.Instance.Score;
		}
		if(distance != null)	{
			// Distance is rounded up, e.g. 12.1 shows as 13.
			distance.text = string.Empty + Mathf.CeilToInt(GamePlayer.Instance.TrackDistance);
		}
        EntityBaseComponent player = EntityManager.Instance.GetMainPlayerComponent<EntityBaseComponent>();
        int avatarConfigId = -1;
        if (player != null)
        {
            // The Avatar property must hold a boxed int; without a main player a fixed fallback id
            // is used.
            avatarConfigId = (int)player.GetPropertyValue("Avatar");
        }
        else
        {
            avatarConfigId = 1001;
        }
		CharacterConfig config = ConfigManager.GetCharacterConfig(avatarConfigId);
		if(avatarContent != null)
        {
			// The config's avatarid string must name a PrefabManager.CharacterType member, or
			// Enum.Parse throws.
			GameObject inGameAvatar = TSingleton<PrefabManager>.Instance.GetCharacterPrefab((PrefabManager.CharacterType)Enum.Parse(typeof(PrefabManager.CharacterType), config.avatarid));
			foreach(Transform child in avatarContent) {
				// Old avatars are destroyed first; Unity defers destruction to the end of the
				// frame, so the old child still exists when the new one is added.
				GameObject.Destroy(child.gameObject);
			}
			GameObject newAvatar = NGUITools.AddChild(avatarContent.gameObject, inGameAvatar);
			newAvatar.name = "Avatar";
			// The prefab's own scale is copied and position and rotation zeroed so the avatar sits
			// at the content's origin, playing its idle01 clip.
			newAvatar.transform.localScale = inGameAvatar.transform.localScale;
			newAvatar.transform.localPosition = Vector3.zero;
			newAvatar.transform.localEulerAngles = Vector3.zero;
			newAvatar.GetComponent<Animation>().Play("idle01");
			CoreUtility.setGameObject_layer(newAvatar.transform, newAvatar.layer);
		}
		if(nickName != null)
        {
			nickName.text = config != null? LocalTextController.GetLocalString( config.name ): "nick name";
		}
        if (playerName != null)
        {
            // Without a main player a fixed placeholder name is shown.
            playerName.text = player != null ? player.GetPropertyValue("NickName").ToString() : "Adou Run";
        }
        if (gameName != null)
        {
            gameName.text = LocalTextController.GetLocalString("GameName");
        }
	}
	#region Event Handlers
	public override void OnDestroy()
	{
		base.OnDestroy();
	}
	public void OnBackClicked()
	{
		ShowPanel(false, false, 0);
		InGameNoticePanel.Instance.ShowResultUI(true);
	}
	public void OnShareClicked()
	{
        if (logoContent != null)
        {
            logoContent.GetComponent<TweenPosition>().enabled = true;
        }
        if (btnContent != null)
        {
            btnContent.GetComponent<TweenPosition>().enabled = true;
        }
	}
    public void OnLogoAnimFinished()
    {
        BackgroundWorker.Instance.StartCoroutine(Share.ShareTo(this));
    }

	#region IShare implementation
	public void OnShareStart()
	{
	}
    public void OnShareDataReady(byte[] data)
    {
        // The shared bytes are not used; data being ready is treated as completion.
        OnShareComplete();
    }
	public void OnShareComplete()
	{
		OnBackClicked();
	}

	#endregion
	public void OnShareFailed(string errorMsg)
	{
		Log.Error("FarmSharePanel Share Error msg:" + errorMsg);
	}
	#endregion
}
