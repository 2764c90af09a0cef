/*
 * Attaches the shared entity components to a GameObject and stores its ID; CreatePlayer then
 * activates the object.
 */
using UnityEngine;

namespace Assets.Scripts.PlayerComponent._Util
{
    public class EnityCreator
    {
        public static void AddCommonComponent(GameObject entity, uint enityID)
        {
            // The property container and event component are added before EntityBaseComponent
            // because the base class Awake looks both up with GetComponent.
            entity.AddComponent<EntityPropertyContainer>().enabled = true;
            entity.AddComponent<EntityEventComponent>().enabled = true;
            var baseComponent = entity.AddComponent<EntityBaseComponent>();
            baseComponent.EntityID = enityID; //通过登录协议传进来
        }

        /// <summary>
        /// 创建玩家实体
        /// </summary>
        /// <param name="player"></param>
        public static void CreatePlayer(GameObject player, uint entityID)
        {
            AddCommonComponent(player, entityID);
            player.SetActive(true);
        }

    }
}
