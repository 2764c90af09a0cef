/*
 * Displays one player slot on a PvP match screen: nickname, level, head icon and a 3D avatar model
 * under avatarRoot. Reset clears the slot and shows the matching indicator unless this is the main
 * slot. UpdateValue fills the slot from a matched player, and UpdateMainValue fills it from the
 * local main player's entity and saved records. Both fill paths go through AddAvatar, which
 * replaces any earlier model.
 */
using UnityEngine;
using Assets.Scripts.PlayerComponent._Util;
using Assets.Scripts.Record;
using Assets.Scripts.Config;
using Assets.Scripts.Character;

public class PvPGrid : MonoBehaviour {

    public bool isMain = false;

    public Transform name;
    public Transform matching;
    public Transform icon;
    public Transform level;
    public Transform avatarRoot;

	public void Reset () {
        if (isMain)
        {
            matching.gameObject.SetActive(false);
        }
        else
        {
            matching.gameObject.SetActive(true);
        }

        name.GetComponent<UILabel>().text = string.Empty;
        level.GetComponent<UILabel>().text = string.Empty;
        icon.GetComponent<UISprite>().spriteName = string.Empty;

        CoreUtility.DestroyAllChildrenImmediate(avatarRoot.gameObject);
	}

    public void UpdateValue(SelriRex.P2PPlayer p)
    {
        this.matching.gameObject.SetActive(false);
        this.name.GetComponent<UILabel>().text = p.NickName;
        AddAvatar(p.AvatarID);
        UILabel levelLabel = level.GetComponent<UILabel>();
        // When the GameCenterSDK user id equals the player's UID, the level comes from the locally
        // saved role level for that avatar rather than from the RoleLevel carried in the player
        // data.
        if (GameCenterSDK.Instance.UserID == p.UID)
        {
            levelLabel.text = "LV." + Assets.Scripts.Record.PropRecord.getRoleLevel(p.AvatarID);
        }
        else
        {
            levelLabel.text = "LV." + p.RoleLevel;
        }

        this.icon.GetComponent<UISprite>().spriteName = ConfigManager.GetCharacterConfig(p.AvatarID).head_normal;

    }

    public void UpdateMainValue()
    {
        // Nothing in the slot changes if no main player component exists.
        EntityBaseComponent mainPlayer = EntityManager.Instance.GetMainPlayerComponent<EntityBaseComponent>();
        if (mainPlayer != null)
        {
            string nameStr = mainPlayer.GetValueT<string>("NickName", string.Empty);
            name.GetComponent<UILabel>().text = nameStr;
            // The avatar id is the saved "Avatar" prop count, and the level shown is that avatar's
            // saved role level.
            int avatarId = PropRecord.getPropCount("Avatar");
            int level = PropRecord.getRoleLevel(avatarId);
            this.level.GetComponent<UILabel>().text = "LV." + level;
            int id = avatarId;
            icon.GetComponent<UISprite>().spriteName = ConfigManager.GetCharacterConfig(id).head_normal;

            AddAvatar(avatarId);
        }
    }

    private void AddAvatar(int avatarID)
    {
        // Existing children are destroyed first so only one model sits under avatarRoot.
        CoreUtility.DestroyAllChildrenImmediate(avatarRoot.gameObject);
        CharacterConfig playerCharacterInfo = ConfigManager.GetCharacterConfig(avatarID);
        // Adou is the fallback when there is no config or when no CharacterType name matches the
        // config's avatarid.
        PrefabManager.CharacterType ct = PrefabManager.CharacterType.Adou;

        // Picks the CharacterType whose enum name exactly equals the config's avatarid string; an
        // unmatched string leaves the Adou default.
        foreach (PrefabManager.CharacterType ctype in System.Enum.GetValues(typeof(PrefabManager.CharacterType)))
        {
            if (playerCharacterInfo == null)
            {
                break;
            }
            string name = System.Enum.GetName(typeof(PrefabManager.CharacterType), ctype);
            if (name == playerCharacterInfo.avatarid)
            {
                ct = ctype;
                break;
            }  
        }

        GameObject prefab = PrefabManager.Instance.GetCharacterPrefab(ct);
        GameObject modle = Instantiate(prefab) as GameObject;

        if (modle != null)
        {
            modle.transform.parent = avatarRoot;
            // The model takes the prefab's own local scale, zero local position and rotation,
            // plays "idle01", and is put on avatarRoot's layer.
            modle.transform.localScale = prefab.transform.localScale;
            modle.transform.localPosition = Vector3.zero;
            modle.transform.localEulerAngles = Vector3.zero;
            modle.transform.GetComponent<Animation>().Play("idle01");

            CoreUtility.setGameObject_layer(modle.transform, avatarRoot.gameObject.layer);
        }
    }
}
