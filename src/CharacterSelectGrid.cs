/*
 * Shows each playable character as a card in a scrolling selection list. `SetGridData` takes a
 * `CharacterConfig`, spawns the avatar model under `character`, fills the labels and shows the
 * action button that matches `cost_type`. It then highlights itself if its id matches the main
 * player's "Avatar" property. Selection is shared through
 * `CharacterSelectPanel.Instance.preOnClickID`: `ChangeAvatar(true)` writes it, and clicks compare
 * against it to choose between buying the selected character and switching to another card. When
 * switching, the card found by the old ID is reset. `CharacterSelectGridCreator` fills the list
 * from the character configs, reusing existing cards before cloning the template.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Character;
using Assets.Scripts.Config;
using Assets.Scripts.PlayerComponent._Util;
using Assets.Scripts.Record;
using UnityEngine;

internal class CharacterSelectGrid : BaseGrid
{
    public UILabel name;
    public UILabel maxLevel;
    /// <summary>
    /// Container whose children "barLevel" (a `UISlider`) and "Level" with "Level/valLevel" (a
    /// label) are looked up by path in `UpdateGrid`.
    /// </summary>
    public GameObject currentLevel;
    /// <summary>
    /// Parent of the spawned avatar model; `SetGridData` clears its children and `ChangeAvatar`
    /// finds the child named "Avatar" under it.
    /// </summary>
    public GameObject character;
    /// <summary>
    /// Its sprite is switched between the "down" and "normal" backgrounds by `ChangeAvatar` to mark
    /// the selected card.
    /// </summary>
    public UISprite background;
    public UILabel discribe;
    public GameObject buyButton;
    public GameObject levelUpButton;
    public GameObject unLockButton;
    public GameObject showButton;
    public GameObject maxLevelLabel;
    /// <summary>
    /// Overwritten in `SetGridData` with the nearest `UIScrollView` above this card.
    /// </summary>
    public UIScrollView uiscrollview;
    /// <summary>
    /// Selection marker; `SetSelectGrid` does nothing at all when this is null.
    /// </summary>
    public GameObject selectOBJ;
    /// <summary>
    /// Separate from `maxLevel`: this label gets the formatted max level in `SetGridData`, while
    /// `maxLevel` is only hidden in `UpdateGrid`.
    /// </summary>
    public UILabel MaxLevel;
    [HideInInspector]
    public int characterID = -1;

    public override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// `gridData` must be a `CharacterConfig`; the cast throws otherwise. Cards are reused by the
    /// creator, so every visible state is reset here.
    /// </summary>
    public override void SetGridData(object gridData)
    {
        base.SetGridData(gridData);
        uiscrollview = base.GetComponentInParent<UIScrollView>();
        CharacterConfig characterConfig = (CharacterConfig) gridData;
        characterID = characterConfig.id;
        name.text = LocalTextController.GetLocalString(characterConfig.name);
        MaxLevel.text = string.Format(LocalTextController.GetLocalString("MaxLevel"), characterConfig.max_lvl);
        // `avatarid` must exactly match a member name of `PrefabManager.CharacterType`, or
        // `Enum.Parse` throws.
        var selectedID = (PrefabManager.CharacterType) Enum.Parse(typeof (PrefabManager.CharacterType), characterConfig.avatarid);
        GameObject cPrefab = PrefabManager.Instance.GetCharacterPrefab(selectedID);
        foreach (Transform ct in character.transform)
        {
            // `Destroy` only takes effect at the end of the frame, so the old model is unparented
            // first. This keeps it out of `FindChild("Avatar")` calls made later in the same
            // frame.
            ct.parent = null;
            Destroy(ct.gameObject);
        }
        // `NGUITools.AddChild` parents the clone with identity rotation and unit scale, so the
        // prefab's own rotation and scale are copied back right after.
        GameObject tmp = NGUITools.AddChild(character, cPrefab);
        tmp.name = "Avatar";
        tmp.transform.localRotation = cPrefab.transform.localRotation;
        tmp.transform.localScale = cPrefab.transform.localScale;
        // The avatar prefab needs an `Animation` component with an "idle01" clip, which is the
        // unselected pose that `ChangeAvatar(false)` also uses.
        tmp.GetComponent<Animation>().Play("idle01");
        CoreUtility.setGameObject_layer(tmp.transform, tmp.layer);

        string buyCostType = string.Empty;
        discribe.text = LocalTextController.GetLocalString(characterConfig.discribe);
        // All action buttons and the marker are hidden first so a reused card drops what its
        // previous config showed; the switch then turns one on. A `cost_type` outside 0–3 leaves
        // none visible.
        unLockButton.SetActive(false);
        buyButton.SetActive(false);
        levelUpButton.SetActive(false);
        showButton.SetActive(false);
        selectOBJ.SetActive(false);

        // For example, `cost_type` 1 with `buy_cost` 500 shows the buy button with the coin icon
        // and "500", while type 0 shows the diamond icon instead.
        switch (characterConfig.cost_type)
        {
            case 2:
                levelUpButton.SetActive(true);
                break;
            case 1:
                buyButton.SetActive(true);
                buyButton.transform.FindChild("MoneyType").gameObject.GetComponent<UISprite>().spriteName = "common_icon_coin";
                buyButton.transform.FindChild("value").gameObject.GetComponent<UILabel>().text = characterConfig.buy_cost + string.Empty;
                break;
            case 0:
                buyButton.SetActive(true);
                buyButton.transform.FindChild("MoneyType").gameObject.GetComponent<UISprite>().spriteName = "common_icon_diamond";
                buyButton.transform.FindChild("value").gameObject.GetComponent<UILabel>().text = characterConfig.buy_cost + string.Empty;
                break;
            case 3:
                unLockButton.SetActive(true);
                break;
        }

        // Without a main player component the card keeps the idle state set above and the
        // selection is not touched.
        var component = EntityManager.Instance.GetMainPlayerComponent<EntityBaseComponent>();
        if (component != null)
        {
            // The player's "Avatar" property holds the current character id, so equality means
            // this card is the one in use.
            var ridy = (int)component.GetPropertyValue("Avatar");

            if (characterID == ridy)
            {
                // Records this card as the panel's current selection before highlighting it, so
                // later clicks compare against this id.
                CharacterSelectPanel.Instance.preOnClickID = ridy;
                SetSelectGrid(characterID, true);
            }
            else
            {
                // Puts a reused card back to the idle animation and normal background.
                ChangeAvatar(false);
            }
        }
    }

    /// <summary>
    /// Only changes anything for a character the player owns (`GetCharacterByID` not null); cards
    /// for unowned characters keep the buttons chosen in `SetGridData`.
    /// </summary>
    public void UpdateGrid(int id)
    {
        Character character = CharacterManager.Instance.GetCharacterByID(id);
        if (character != null)
        {
            maxLevel.gameObject.SetActive(false);
            GameObject curBar = currentLevel.transform.FindChild("barLevel").gameObject;
            curBar.SetActive(true);
            GameObject curLVLabel = currentLevel.transform.FindChild("Level/valLevel").gameObject;
            currentLevel.transform.FindChild("Level").gameObject.SetActive(true);
            CharacterConfig characterConfig = ConfigManager.GetCharacterConfig(id);

            // Fill ratio of the level bar; for example level 5 of max 20 gives 0.25.
            float v = (float)character.currentLevel/(float) characterConfig.max_lvl;

            curBar.GetComponent<UISlider>().value = v;
            curLVLabel.GetComponent<UILabel>().text = character.currentLevel + string.Empty;

            // At or above the cap, the show button replaces level-up and the buy button is hidden.
            if (character.currentLevel >= characterConfig.max_lvl)
            {
                levelUpButton.SetActive(false);
                showButton.SetActive(true);
                buyButton.SetActive(false);
                // The "MaxLevel" format is filled with an empty string, so only its fixed text
                // remains.
                maxLevelLabel.GetComponent<UILabel>().text = string.Format(LocalTextController.GetLocalString("MaxLevel"), string.Empty);
            }
            else
            {
                // Below the cap an owned character always offers level-up, whatever its
                // `cost_type`.
                unLockButton.SetActive(false);
                buyButton.SetActive(false);
                showButton.SetActive(false);
                levelUpButton.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Refreshes the level display, then toggles the marker and the avatar pose together.
    /// </summary>
    public void SetSelectGrid(int id, bool val)
    {
        if (selectOBJ != null)
        {
            UpdateGrid(id);
            selectOBJ.SetActive(val);
            ChangeAvatar(val);
        }
    }

    /// <summary>
    /// Needs the "Avatar" child created by `SetGridData`. With `val` true it makes this card the
    /// panel's `preOnClickID` and plays "specialidle`; with false it plays "idle01". `justPlayAnim`
    /// changes only the animation and leaves the background as it is.
    /// </summary>
    private void ChangeAvatar(bool val, bool justPlayAnim = false)
    {
        GameObject avatar = character.transform.FindChild("Avatar").gameObject;
        Animation anim = avatar.GetComponent<Animation>();
        if (val)
        {
            CharacterSelectPanel.Instance.preOnClickID = characterID;
            anim.Play("specialidle");
            if (!justPlayAnim)
                background.GetComponent<UISprite>().spriteName = "mainmenu_character_bg_down";
        }
        else
        {
            anim.Play("idle01");
            if (!justPlayAnim)
                background.GetComponent<UISprite>().spriteName = "mainmenu_character_bg_normal";
        }
    }


    /// <summary>
    /// Hides the selection panel and hands this card's id to the level-up panel before showing it.
    /// The card's `GameObject` is then set as the level-up panel's `Panelfrom`.
    /// </summary>
    public void OnLevelUp()
    {
        CharacterSelectPanel.Instance.gameObject.SetActive(false);
        CharacterLevelUpPanel.Instance.characterID = characterID;
        PanelManager.Instance.ShowPanel<CharacterLevelUpPanel>(PanelType.CharacterLevelUpPanel, true, false);

        // set tween center target
        CharacterLevelUpPanel.Instance.Panelfrom = gameObject;
    }

    public void OnUnLock()
    {
        Debug.Log("un lock");
    }

    /// <summary>
    /// Goes to `OnBuyConfirm` only when `PropRecord.COST` returns true for the config's cost type
    /// and price. Otherwise it offers a top-up for the shortfall: with `buy_cost` 300 and 120
    /// coins, `showCoin11000Notify` receives 180.
    /// </summary>
    public void OnBuy()
    {
        CharacterConfig characterConfig = ConfigManager.GetCharacterConfig(characterID);
        if (characterConfig != null && PropRecord.COST(characterConfig.cost_type, characterConfig.buy_cost))
        {
            OnBuyConfirm();
        }
        else
        {
            // Only the diamond cost type goes to the diamond top-up; every other type is treated
            // as coins.
            if (characterConfig.cost_type == (int) CostType.DIAMONDS)
            {
                int needCount = PropRecord.getPropCount("Diamond");
                DiamondShopGrid.OnBuy540Diamond(characterConfig.buy_cost - needCount);
            }
            else
            {
                int needCount = PropRecord.getPropCount("Coin");
                CoinShopGrid.showCoin11000Notify(characterConfig.buy_cost - needCount);
            }
        }
    }

    /// <summary>
    /// Sends the buy request for this card's character, then calls `PetSelectPanel`'s cancel
    /// handler.
    /// </summary>
    public void OnBuyConfirm()
    {
        CharacterManager.Instance.network.BuyCharacterRequest(characterID, false);
        PetSelectPanel.Instance.OnBuyPetCancle();
    }

    public void OnBuyCancle()
    {
        CharacterSelectPanel.Instance.BuyCharacterRequestFail();
        PetSelectPanel.Instance.OnBuyPetCancle();
    }

    /// <summary>
    /// An owned character is switched on the server, the previous card is reset and this one
    /// highlighted. An unowned one is only previewed: `ChangeAvatar(true, true)` still sets
    /// `preOnClickID`, so the next click on this card takes the purchase path in `OnClick`.
    /// </summary>
    public void OnSelectRole()
    {
        CharacterSelectPanel.Instance.curSelectGrid = this;
        if (CharacterManager.Instance.GetCharacterByID(characterID) != null)
        {
            CharacterManager.Instance.network.ChangeCharacterRequest(characterID);
            CharacterSelectGrid preGrid = CharacterSelectPanel.Instance.GetGridByID(CharacterSelectPanel.Instance.preOnClickID);
            // The previous card is reset before this one is highlighted. If both are the same
            // card, it ends up highlighted.
            preGrid.ChangeAvatar(false);
            ChangeAvatar(true);
        }
        else
        {
            ChangeAvatar(true, true);
        }
    }

    /// <summary>
    /// When hidden, a card for a character not yet unlocked (role level below 1) drops back to
    /// idle, so a preview does not stay highlighted. `preOnClickID` is left unchanged.
    /// </summary>
    void OnDisable()
    {
        
        CharacterConfig cfg = ConfigManager.GetCharacterConfig(characterID);
        if (PropRecord.getRoleLevel(cfg.id) < 1)
        {
            ChangeAvatar(false);
        }
    }

    void OnClick()
    {
        base.OnClick();
        // A second click on the selected card buys it if the role level is below 1; for an owned
        // character the second click does nothing.
        if (CharacterSelectPanel.Instance.preOnClickID == characterID)
        {
            CharacterConfig cfg = ConfigManager.GetCharacterConfig(characterID);
            if (PropRecord.getRoleLevel(cfg.id) < 1)
            {
                OnBuy();
            }
        }
        else
        {
            // Switching example: with `preOnClickID` 3, clicking card 5 requests character 5 and
            // sets card 3 to idle. Card 5 plays "specialidle" and becomes the new `preOnClickID`,
            // then the role sound is played.
            CharacterSelectPanel.Instance.curSelectGrid = this;
            CharacterManager.Instance.network.ChangeCharacterRequest(characterID);
            CharacterSelectGrid preGrid = CharacterSelectPanel.Instance.GetGridByID(CharacterSelectPanel.Instance.preOnClickID);
            preGrid.ChangeAvatar(false);
            ChangeAvatar(true);

            TopBarPanel.Instance.PlayRoleSoundCoroutine();
        }
    }
}

/// <summary>
/// Builds one `CharacterSelectGrid` per character config, reusing the existing list in order before
/// cloning `templatePrefab`.
/// </summary>
internal class CharacterSelectGridCreator : BaseGridCreator
{
    public override void CreateGrids()
    {
        base.CreateGrids();
        // Cards follow the enumeration order of this dictionary.
        Dictionary<int, CharacterConfig> characterConfigs = ConfigManager.GetCharacterConfig();

        int curGridIndex = 0;
        List<BaseGrid> curList = GetList();
        int curGridCount = curList.Count;
        foreach (KeyValuePair<int, CharacterConfig> item in characterConfigs)
        {
            CharacterSelectGrid grid = null;
            // The first `curGridCount` configs refill existing cards in list order and keep their
            // old object names. Further configs get new cards named after the config id and
            // registered with `AddGrid`.
            if (curGridCount > 0 && curGridIndex < curGridCount)
            {
                grid = (CharacterSelectGrid)curList[curGridIndex];
                grid.SetGridData(item.Value);
                curGridIndex++;
            }
            else
            {
                GameObject gridObj = NGUITools.AddChild(gameObject, templatePrefab);
                gridObj.name = item.Value.id + string.Empty;
                grid = gridObj.GetComponent<CharacterSelectGrid>();
                grid.SetGridData(item.Value);
                AddGrid(grid);
            }
            grid.gameObject.SetActive(true);
        }
        // `repositionNow` makes `UIGrid` lay the cards out again on its next update, and
        // `ResetPosition` moves the scroll view back to its start.
        gameObject.GetComponent<UIGrid>().repositionNow = true;
        gameObject.GetComponent<UIScrollView>().ResetPosition();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }
}
