/*
 * Holds a map from character ID to a Character record of its level, fed by Player values, and
 * pushes changes to the character select and level-up panels. UpdateCharacter and AddCharacter
 * both add or update a record and then refresh the grid for that ID. ChangeCharacter writes the
 * new ID into the main player's "Avatar" value and moves the selection highlight between grids.
 * GetCurrentCharacterConfig reads "Avatar" back to load that character's level config into
 * currentLevelConfig.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Config;

namespace Assets.Scripts.Character
{
    class CharacterManager : TSingleton<CharacterManager> 
    {
        /// <summary>
        /// A key being present is what counts as unlocked, and that is all CheckCharacter tests.
        /// </summary>
        protected Dictionary<int, Character> characterList = new Dictionary<int, Character>(); 
        public CharacterNetwork network;

        public CharacterManager()
        {
            network = new CharacterNetwork();
        }        

        //得到角色实例
        public Character GetCharacterByID(int id)
        {   
            Character character=null;
            // TryGetValue leaves character null for an unknown id, so the caller gets null instead
            // of an exception.
            characterList.TryGetValue(id,out character);
            return character;
        }

        //更新角色信息
        public void UpdateCharacter(Player val)
        {
            // An existing record only has its level changed, so one ID never gets two entries
            // here.
            if(characterList.ContainsKey(val.playerid))
            {
                Character character = characterList[val.playerid];
                character.currentLevel = val.level;
            }
            else
            {
                Character newCharacter = new Character();
                newCharacter.id=val.playerid;
                newCharacter.currentLevel=val.level;
                characterList.Add(val.playerid,newCharacter);
            }
            // The grid refresh is skipped while no select panel instance exists.
            if (CharacterSelectPanel.Instance != null)
            {
                CharacterSelectPanel.Instance.UpdateGridByID(val.playerid);
            }
        }

        /// <summary>
        /// 角色UI信息
        /// </summary>
        public void UpdateLevelUpPanel(Player val)         
        {
            // For level 3 this reads the level 3 and level 4 rows, and both panel calls also get
            // the character's max_lvl.
            CharacterLevelConfig curConfig=Config.ConfigManager.GetCharaterLevelConfig(val.level);
            CharacterLevelConfig nextConfig=Config.ConfigManager.GetCharaterLevelConfig(val.level+1);
            CharacterConfig characterConfig = Config.ConfigManager.GetCharacterConfig(val.playerid);
            
            CharacterLevelUpPanel.Instance.UpdateCurrentAttr(curConfig,val.level,characterConfig.max_lvl);
            CharacterLevelUpPanel.Instance.UpdateNextLevel(curConfig,nextConfig, val.level, characterConfig.max_lvl);
        }

        //增加角色
        public void AddCharacter(Player val)
        {
            Character character = null;
            characterList.TryGetValue(val.playerid,out character);

            if (character == null)
            {
                character = new Character();
                characterList.Add(val.playerid, character);
                character.id = val.playerid;
            }
            
            // The level is assigned for both new and existing records, and only then is the grid
            // for this ID refreshed.
            character.currentLevel = val.level;            
            CharacterSelectPanel.Instance.UpdateGridByID(val.playerid);          
        }

        //检测是否解锁
        public bool CheckCharacter(Player val) 
        {
            Character character = null;
            characterList.TryGetValue(val.playerid, out character);

            // Only the presence of a record counts; the stored level is not looked at.
            if(character==null)
            {                
                return false;
            }            
            return true;
        }

        //换角色
        public void ChangeCharacter(int oldID, int newID)
        {            
            EntityBaseComponent player = Assets.Scripts.PlayerComponent._Util.EntityManager.Instance.GetMainPlayerComponent<EntityBaseComponent>();
            if (player != null)
            {
                player.SetValueT<int>("Avatar", newID);
            }
            // The last clicked grid and the old character's grid are cleared before the new grid
            // is set, so the earlier choices lose their highlight first.
            CharacterSelectGrid oldSelectGrid=CharacterSelectPanel.Instance.GetGridByID(CharacterSelectPanel.Instance.preOnClickID);
            oldSelectGrid.SetSelectGrid(CharacterSelectPanel.Instance.preOnClickID, false);

            CharacterSelectGrid preSelectGrid = CharacterSelectPanel.Instance.GetGridByID(oldID);
            preSelectGrid.SetSelectGrid(oldID,false);

            CharacterSelectGrid selectGrid = CharacterSelectPanel.Instance.GetGridByID(newID);
            // The new grid is highlighted only when it holds a characterID above 0.
            if (selectGrid.characterID > 0)
            {
                selectGrid.SetSelectGrid(newID,true);
            }
        }

       //----------------当前选择角色的属性
        public CharacterLevelConfig currentLevelConfig;  
        /// <summary>
        /// currentLevelConfig keeps its old value when there is no main player, no Avatar value
        /// (read as -1), or no record for that ID.
        /// </summary>
        public void GetCurrentCharacterConfig()
        {
            EntityBaseComponent player = Assets.Scripts.PlayerComponent._Util.EntityManager.Instance.GetMainPlayerComponent<EntityBaseComponent>();
            if (player != null)
            {
                int roleID=player.GetValueT<int>("Avatar",-1);
                if(roleID<0)
                {
                    return;
                }

                Character character = GetCharacterByID(roleID);
                if(character!=null)
                {
                    currentLevelConfig=ConfigManager.GetCharaterLevelConfig(character.currentLevel);
                }
            }
        }
    }
}
