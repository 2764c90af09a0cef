/*
 * Keeps one registry that maps entity IDs to GameObjects and remembers which ID is the main
 * player. Entities enter through CreatePlayer or CreatePlayer_SingeAccount, and both make the new
 * ID the main player. RemoveEntity and DestroyEntity drop entries and reset the main ID to 0 when
 * that entry goes. All lookups go through GetEntity, which the component and main-player getters
 * build on, so an ID of 0 or an unknown ID yields null.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.PlayerComponent._Util;

using UnityEngine;

using Object = UnityEngine.Object;

namespace Assets.Scripts.PlayerComponent._Util
{
    class EntityManager : TSingleton<EntityManager>
    {
        /// <summary>
        /// 主玩家ID
        /// </summary>
        private uint mainPlayerID = 0;

        /// <summary>
        /// 玩家列表
        /// </summary>
        private Dictionary<uint, GameObject> entityList = new Dictionary<uint, GameObject>();

        /// <summary>
        /// 创建玩家实体
        /// </summary>
        /// <param name="entityID"></param>
        /// <param name="entity"></param>
        public void CreatePlayer(uint entityID, GameObject entity)
        {
            // ID 0 is rejected here and also serves as the "no main player" value, so it never
            // becomes a key through this method.
            if (entityID == 0 || entity == null)
                return;

            // A duplicate ID is logged and ignored; the first GameObject stays registered and
            // mainPlayerID is left unchanged.
            if (entityList.ContainsKey(entityID))
            {
                Log.Error("EntityManager CreatePlayer ID: " + entityID + " is exists ");
                return;
            }
            entityList.Add(entityID, entity);
            mainPlayerID = entityID; //目前只考虑登录一个WX账号
        }

        /// <summary>
        /// 公司服团队需求【只考虑一个微信账号】
        /// </summary>
        /// <param name="entityID"></param>
        /// <param name="entity"></param>
        public void CreatePlayer_SingeAccount(uint entityID, GameObject entity)
        {
            if (entityID == 0 || entity == null)
                return;

            // This is only logged; the Clear below discards every earlier entry, so after this
            // call the dictionary holds just this one entity.
            if (entityList.Count > 1)
                Log.Error("EntityManager entityList count = {0}", entityList.Count);

            entityList.Clear();
            entityList.Add(entityID, entity);
            mainPlayerID = entityID; //目前只考虑登录一个WX账号
        }

        /// <summary>
        /// 获取主玩家ID
        /// </summary>
        public uint MainPlayerID
        {
            get
            {
                return mainPlayerID;
            }
        }

        /// <summary>
        /// 删除指定玩家
        /// </summary>
        /// <param name="id"></param>
        public void RemoveEntity(uint id)
        {
            // Removing an absent ID leaves the dictionary unchanged, but the main ID is still
            // reset if it matches.
            entityList.Remove(id);
            if (mainPlayerID == id)
                mainPlayerID = 0;
        }

        /// <summary>
        /// 删除指定玩家
        /// </summary>
        /// <param name="entityId"></param>
        public void DestroyEntity(uint entityId)
        {
            // The lookup runs before removal so the GameObject can still be destroyed afterwards;
            // for an unknown ID entity is null here.
            var entity = GetEntity(entityId);

            if (entityId == mainPlayerID)
                mainPlayerID = 0;

            entityList.Remove(entityId);
            Object.DestroyImmediate(entity);
        }

        /// <summary>
        /// 获取指定玩家实体
        /// </summary>
        /// <param name="entityId"></param>
        /// <returns></returns>
        public GameObject GetEntity(uint entityId)
        {
            GameObject entity = null;
            entityList.TryGetValue(entityId, out entity);
            return entity;
        }

        /// <summary>
        /// 获取指定实体组件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entityId"></param>
        /// <returns></returns>
        public T GetEntityComponent<T>(uint entityId) where T : Component
        {
            GameObject entity = GetEntity(entityId);
            // This uses Unity's object truth test, so a GameObject that was destroyed but is still
            // in the dictionary counts as missing and null is returned.
            return entity ? entity.GetComponent<T>() : null;
        }

        /// <summary>
        /// 获取主玩家
        /// </summary>
        /// <returns></returns>
        public GameObject GetMainPlayer()
        {
            return GetEntity(mainPlayerID);
        }

        /// <summary>
        /// 获取主玩家组件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T GetMainPlayerComponent<T>() where T : Component
        {
            return GetEntityComponent<T>(mainPlayerID);
        }

        public void SetPlayerProperty(string propertyId, object data)
        {
            // Writes go to the main player's EntityBaseComponent; with no main player (ID 0) the
            // lookup returns null and nothing is set.
            EntityBaseComponent entityPropertyContainer = GetMainPlayerComponent<EntityBaseComponent>();
            if (entityPropertyContainer != null)
            {
                entityPropertyContainer.SetProperty(propertyId, data);
            }
        }
    }
}
