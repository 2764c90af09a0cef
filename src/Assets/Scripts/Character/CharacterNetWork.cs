/*
 * Runs the character actions of buying, levelling up, loading the owned list and switching, all
 * locally. Each action reads rows from ConfigManager, charges or reads levels through PropRecord,
 * sends a currency log where money is involved, and hands a Player value to the CharacterManager
 * singleton, which updates its map and panels. GetCharacterListRequest rebuilds the manager's map
 * from the levels stored in PropRecord.
 */
using System.Collections.Generic;
using Assets.Scripts.Config;

namespace Assets.Scripts.Character
{
    class CharacterNetwork
    {
        //买角色   
        public void BuyCharacterRequest(int id, bool needCurrency)      //needCurrency区分是否需要购买角色
        {
            CharacterConfig charaterCfg = Config.ConfigManager.GetCharacterConfig(id);
            // With needCurrency false the charge is skipped; otherwise COST must return true for
            // the purchase to go on.
            if (!needCurrency || Assets.Scripts.Record.PropRecord.COST(charaterCfg.cost_type, charaterCfg.buy_cost, true))     
            {
                Player val = new Player();
                val.playerid = charaterCfg.id;
                // The manager receives the configured initial level, while PropRecord gets
                // addRoleLevel with 1 for this ID.
                val.level = charaterCfg.inital_lvl;
                Record.PropRecord.addRoleLevel(charaterCfg.id, 1);
                // The cost log is sent with the configured cost even when needCurrency is false.
                GameCenterLogSender.Instance.sendCurrencyCostLog(1, id, "role", charaterCfg.cost_type, charaterCfg.buy_cost);
                TSingleton<CharacterManager>.Instance.AddCharacter(val);

                // Switching to the new character happens only when the share panel exists, and the
                // share is shown only while the select panel's GameObject is active.
                if(PetAndChaGetSharePanel.Instance!=null)
                {
                    ChangeCharacterRequest(charaterCfg.id);
                    if (CharacterSelectPanel.Instance.gameObject.activeSelf)
                    {
                        PetAndChaGetSharePanel.Instance.DisPlayShare(0,charaterCfg.id);
                    }
                }
            }
        }

        //升级角色
        public void StrenthCHaracterRequest(int id)  
        {
            CharacterConfig charaterCfg = Config.ConfigManager.GetCharacterConfig(id);
            // The level comes from PropRecord, not the manager; at or above max_lvl nothing is
            // charged, so level 10 with max_lvl 10 returns at once.
            int curLevel = Record.PropRecord.getRoleLevel(id);
            if(curLevel>=charaterCfg.max_lvl)
            {
                return;
            }

            CharacterLevelConfig curConfig=Config.ConfigManager.GetCharaterLevelConfig(curLevel);
            CharacterLevelConfig nextConfig=curConfig;
            // The charge uses the next level's row, so going from level 4 to 5 costs what the
            // level 5 row sets.
            nextConfig = Config.ConfigManager.GetCharaterLevelConfig(curLevel+1);
            if (Assets.Scripts.Record.PropRecord.COST(nextConfig.cost_type, nextConfig.cost, true))
            {
                Player val = new Player();
                val.playerid = id;
                // The new level is the value addRoleLevel returns, and it is passed to both the
                // record update and the level-up panel.
                val.level = Record.PropRecord.addRoleLevel(id, 1);
                GameCenterLogSender.Instance.sendCurrencyCostLog(2, id, "role", nextConfig.cost_type, nextConfig.cost);
                TSingleton<CharacterManager>.Instance.UpdateCharacter(val);
                TSingleton<CharacterManager>.Instance.UpdateLevelUpPanel(val);   
            }  			
        }

        //获取角色列表        
        public void GetCharacterListRequest()          
        {
            Dictionary<int, CharacterConfig> characterList = Config.ConfigManager.GetCharacterConfig();
            foreach(KeyValuePair<int,CharacterConfig> val in characterList)
            {
                // Only characters with a stored level above 0 are pushed into the manager; the
                // rest stay absent and so count as locked.
                if (Record.PropRecord.getRoleLevel(val.Key) > 0)
                {
                    Player player = new Player();
                    player.playerid = val.Key;
                    player.level = Record.PropRecord.getRoleLevel(val.Key);
                    TSingleton<CharacterManager>.Instance.UpdateCharacter(player);
                }
            }
        }

        //换角色
        public void ChangeCharacterRequest(int id)
        {
            EntityBaseComponent player = Assets.Scripts.PlayerComponent._Util.EntityManager.Instance.GetMainPlayerComponent<EntityBaseComponent>();
            // With no Avatar value on the main player, 1002 is passed as the old ID.
            int oldId = player.GetValueT<int>("Avatar", 1002);
            TSingleton<CharacterManager>.Instance.ChangeCharacter(oldId, id);
            // The stored Avatar prop is written only after the entity and the grids have changed.
            Record.PropRecord.setPropCount("Avatar", id);  
        }
    }
}
