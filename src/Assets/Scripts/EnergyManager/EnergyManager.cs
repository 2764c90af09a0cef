/*
 * Holds the energy settings (a cap of 10 and a 600-second regeneration interval), the HP shop
 * table and the regeneration countdown, and forwards purchases to EnergyNetwork. EnergyNetwork
 * reads needTime and maxEnergyNum from here and pushes the countdown back through SetStartUpdate.
 * After a purchase, EnergyNetwork calls BuyEnergyResponse, which passes the result on to
 * EnergyShopPanel.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.EnergyManager;
using Assets.Scripts.Config;

namespace Assets.Scripts.EnergyManager
{
    class EnergyManager : TSingleton<EnergyManager>
    {
        public EnergyNetwork energyNetwork;
        public int maxEnergyNum = 10;
        public int needTime = 600;
        private EnergyConfig config;
        /// <summary>
        /// Stays -1 until SetStartUpdate is first called.
        /// </summary>
        public float leftTime = -1.0f;
        public Dictionary<int, HPShopConfig> shopConfig;

        public EnergyManager()
        {
            energyNetwork = EnergyNetwork.Instance;
            shopConfig = ConfigManager.GetHpShopConfigDic();
        }

        public void BuyEnergy(int id)
        {
            energyNetwork.BuyEnergyRequest(id);
        }

        /// <summary>
        /// Returns null when the id has no entry, rather than throwing.
        /// </summary>
        public HPShopConfig GetEnergyConfig(int id)
        {
            HPShopConfig config = null;
            shopConfig.TryGetValue(id, out config);
            return config;
        }

        /// <summary>
        /// The sum is applied only when it stays within maxEnergyNum. Otherwise the player property
        /// is left unchanged, so 9 + 2 = 11 is dropped entirely rather than clamped to 10.
        /// </summary>
        public void AddEnergy(int count)
        {
            var playerEntity = Assets.Scripts.PlayerComponent._Util.EntityManager.Instance.GetMainPlayerComponent<EntityBaseComponent>();
            int curEnergy = (int)playerEntity.GetPropertyValue("Energy");
            int NewVal = curEnergy + count;

            if (NewVal <= maxEnergyNum)
            {               
                playerEntity.SetValueT<int>("Energy", NewVal);
            }
            else
            {
                NewVal = curEnergy;
            }
        }

        public void BuyEnergyResponse(int id, int newVal)
        {
            EnergyShopPanel.Instance.BuyEnergyResponse(id, newVal);
        }

        /// <summary>
        /// With leftTime 300 and needTime 600 this returns 0.5. Before any countdown is set it
        /// returns -1/600, a negative value.
        /// </summary>
        public float GetEnergyPercent()
        {
            float percent = 0;
            percent = leftTime / (float)needTime;
            return percent;
        }

        public void SetStartUpdate(float leftTime)
        {
            this.leftTime = leftTime;
        }

    }
}
