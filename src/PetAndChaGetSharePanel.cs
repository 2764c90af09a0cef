/*
 * Shows a share card for a character or a pet and shares it. DisPlayShare stores the kind and the
 * id, hides the character-select panel for kind 0 or the pet-select panel for kind 1, and shows
 * this panel. ShowPanel calls InitWidgets each time the panel becomes visible. InitWidgets resets
 * both tweens, rebuilds the avatar under avatarContent from the character config (kinds 0 and 2)
 * or the pet config (kinds 1 and 3), and fills in the texts. OnShareClicked plays the tweens, and
 * OnLogoAnimFinished starts Share.ShareTo. When data arrives or sharing completes, the panel
 * returns to the select screen.
 */
using Assets.Scripts.Config;
using Assets.Scripts.PlayerComponent._Util;
using System;

using UnityEngine;

internal class PetAndChaGetSharePanel : PanelBase, IShare
{
    public const string CLASS_NAME = "PetAndChaGetSharePanel";
    public static PetAndChaGetSharePanel Instance;

    public Transform avatarContent;
    public UILabel description;
    public UILabel nickName;
    public UILabel gameName;
    /// <summary>
    /// This field hides the inherited UnityEngine.Object name member, so inside this class name
    /// refers to the sprite.
    /// </summary>
    public UISprite name;

    public Transform btnContent;
    public Transform logoContent;

    /// <summary>
    /// Kind of item on the card: 0 and 2 are characters, 1 and 3 are pets. Only kinds 0 and 1 have
    /// a select panel that is hidden on show and reopened on back.
    /// </summary>
    private int type;
    private int id;

    public override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    #region PanelBase methods
    public override bool ShowPanel(bool canVisible = true, bool isPlayTween = false, int tweengroup = 0)
    {
        bool ret = base.ShowPanel(canVisible, isPlayTween, tweengroup);
        // Widgets are rebuilt only when the panel is being shown and the base call succeeded.
        if (canVisible && ret)
        {
            InitWidgets();
        }
        return ret;
    }
    #endregion

    #region Public Methods
    public void DisPlayShare(int type, int id)
    {
        this.type = type;
        this.id = id;
        if (type == 0)
        {
            PanelManager.Instance.ShowPanel<CharacterSelectPanel>(PanelType.CharacterSelectPanel, false);
        }
        else if (type == 1)
        {
            PanelManager.Instance.ShowPanel<PetSelectPanel>(PanelType.PetSelectPanel, false);
        }
        ShowPanel();
    }

    public void InitWidgets()
    {
        if (btnContent != null)
        {
            // Resetting puts the buttons and the logo back at their start positions, because
            // OnShareClicked only enables the tweens and never rewinds them.
            btnContent.GetComponent<TweenPosition>().ResetToBeginning();
        }
        if (logoContent != null)
        {
            logoContent.GetComponent<TweenPosition>().ResetToBeginning();
        }

        if (type == 0 || type == 2)
        {
            CharacterConfig cc = ConfigManager.GetCharacterConfig(id);
            if (avatarContent != null)
            {
                // The config's avatarid string is parsed by member name into
                // PrefabManager.CharacterType. Enum.Parse throws if no member matches.
                GameObject prefabChar = TSingleton<PrefabManager>.Instance.GetCharacterPrefab((PrefabManager.CharacterType)(int)Enum.Parse(typeof(PrefabManager.CharacterType), cc.avatarid));

                // Old avatars are removed first. Destroy takes effect at the end of the frame, so
                // the old child is still present while the new one is added.
                foreach (Transform child in avatarContent)
                {
                    Destroy(child.gameObject);
                }

                GameObject go = NGUITools.AddChild(avatarContent.gameObject, prefabChar);
                go.name = "Avatar";
                go.transform.localScale = prefabChar.transform.localScale;
                go.transform.localPosition = Vector3.zero;
                // Characters are turned 90 degrees about Y, while pets below keep zero rotation.
                go.transform.localEulerAngles = new Vector3(0, 90, 0);
                go.GetComponent<Animation>().Play("idle01");
                CoreUtility.setGameObject_layer(go.transform, go.layer);

                if (description != null)
                {
                    description.text = LocalTextController.GetLocalString(cc.discribe);
                }
                if (name != null)
                {
                    // The sprite name is looked up as localised text under the key
                    // CharacterSprite_ followed by the id, for example CharacterSprite_3 for id 3.
                    // MakePixelPerfect then resizes the widget to that sprite.
                    name.spriteName = LocalTextController.GetLocalString("CharacterSprite_" + cc.id);
                    name.MakePixelPerfect();
                }
            }
        }
        else if (type == 1 || type == 3)
        {
            PetConfig pc = ConfigManager.getPetConfig(id);
            if (avatarContent != null)
            {
                var prefabPet = TSingleton<PrefabManager>.Instance.GetPrefabPool(PrefabManager.PrefabType.Pet, pc.id).prefabGo;

                foreach (Transform child in avatarContent)
                {
                    Destroy(child.gameObject);
                }

                GameObject go = NGUITools.AddChild(avatarContent.gameObject, prefabPet);
                go.name = "Avatar";
                go.transform.localScale = prefabPet.transform.localScale;
                go.transform.localPosition = Vector3.zero;
                go.transform.localEulerAngles = Vector3.zero;
                // Pets take the Animation from a child, whereas characters take it from the root
                // copy.
                go.GetComponentInChildren<Animation>().Play("idle01");
                CoreUtility.setGameObject_layer(go.transform, go.layer);

                if (description != null)
                {
                    description.text = LocalTextController.GetLocalString(pc.describe);
                }
                if (name != null)
                {
                    name.spriteName = LocalTextController.GetLocalString("PetSprite_" + pc.id);
                    name.MakePixelPerfect();
                }
            }
        }

        if (this.nickName != null)
        {
            EntityBaseComponent enityPlayer = TSingleton<EntityManager>.Instance.GetMainPlayerComponent<EntityBaseComponent>();
            // Uses a fixed fallback name when no main player component exists.
            nickName.text = enityPlayer != null ? enityPlayer.GetPropertyValue("NickName").ToString() : "Adou Run";
        }

        if (this.gameName != null)
        {
            gameName.text = LocalTextController.GetLocalString("GameName");
        }
    }
    #endregion

    #region Callbacks
    public void OnBackClicked()
    {
        // Kinds 2 and 3 just hide this panel, because no select panel was hidden for them.
        ShowPanel(false);
        if (type == 0)
        {
            PanelManager.Instance.ShowPanel<CharacterSelectPanel>(PanelType.CharacterSelectPanel, true);
        }
        else if (type == 1)
        {
            PanelManager.Instance.ShowPanel<PetSelectPanel>(PanelType.PetSelectPanel, true);
        }
    }

    /// <summary>
    /// PanelCloseController sends OnClose on Escape, so the back key acts like the back button.
    /// </summary>
    public void OnClose()
    {
        OnBackClicked();
    }

    public void OnShareClicked()
    {
        if(logoContent != null)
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
        // The share coroutine runs on BackgroundWorker's component, so it is not tied to this
        // panel's component.
        BackgroundWorker.Instance.StartCoroutine(Share.ShareTo(this));
    }

    public void OnShareStart()
    {
    }

    /// <summary>
    /// The shared bytes are not used here; receiving them counts as completion and closes the card.
    /// </summary>
    public void OnShareDataReady(byte[] data)
    {
        OnShareComplete();
    }

    public void OnShareComplete()
    {
        OnBackClicked();
    }

    public void OnShareFailed(string errorMsg)
    {
        // A failure only logs the message, and the panel stays open.
        Log.Error("PetAndChaGetSharePanel Share Error msg:" + errorMsg);
    }
    #endregion
}
