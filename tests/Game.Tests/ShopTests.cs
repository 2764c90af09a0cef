/*
 * Buys from each shop reachable over the main menu: coins for diamonds, energy for diamonds, a pet
 * for coins, and a prop before an endless run for coins. Each test sets the balances it needs,
 * clicks through the shop's panels, asserts at once on the record's new balances, and restores the
 * old ones in finally. The prop test also makes a buy-two-props daily task current and checks that
 * the purchase counts toward it, then restores the task, its PlayerPrefs counters and the prop
 * count.
 */
using Assets.Scripts.Item;
using Assets.Scripts.Record;
using Startup;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The shops over the main menu: each purchase is charged against the save game (PropRecord)
    // and credits what it sells.
    [Collection("game")]
    public class ShopTests
    {
        [Fact]
        public void The_coin_shop_sells_a_coin_pack_for_its_diamonds()
        {
            GameFixture.BackToMainMenu();
            int coins = PropRecord.getPropCount("Coin"), diamonds = PropRecord.getPropCount("Diamond");
            try
            {
                // Pack 1002 gives 6000 coins for 50 diamonds (Config/shop_coin.txt).
                PropRecord.setPropCount("Diamond", 120);
                Host.Run("click TopBarPanel(Clone)/Currency/Coin/BtnCoinAdd");
                Assert.True(Host.Shown("CoinShopPanel"), Host.Screen());
                Host.Run("click CoinShopPanel(Clone)/gridList/1002/btn");
                // The purchase shows in the record right after the click, with no wait.
                Assert.Equal(coins + 6000, PropRecord.getPropCount("Coin"));
                Assert.Equal(70, PropRecord.getPropCount("Diamond"));
            }
            finally
            {
                PropRecord.setPropCount("Coin", coins);
                PropRecord.setPropCount("Diamond", diamonds);
                GameFixture.BackToMainMenu();
            }
        }

        [Fact]
        public void The_energy_shop_sells_energy_for_its_diamonds()
        {
            GameFixture.BackToMainMenu();
            int energy = PropRecord.getPropCount("Energy"), diamonds = PropRecord.getPropCount("Diamond");
            try
            {
                // Row 1001 gives 5 energy for 10 diamonds (Config/hp.txt); the grid is named by its energy.
                PropRecord.setPropCount("Energy", 2);
                // 2 + 5 energy gives the 7 checked below, and 15 - 10 diamonds gives the 5.
                PropRecord.setPropCount("Diamond", 15);
                Host.Run("click TopBarPanel(Clone)/Currency/Energy/BtnEnergyAdd");
                Assert.True(Host.Shown("EnergyShopPanel"), Host.Screen());
                Host.Run("click EnergyShopPanel(Clone)/gridParent/5/btn");
                Assert.Equal(7, PropRecord.getPropCount("Energy"));
                Assert.Equal(5, PropRecord.getPropCount("Diamond"));
            }
            finally
            {
                PropRecord.setPropCount("Energy", energy);
                PropRecord.setPropCount("Diamond", diamonds);
                GameFixture.BackToMainMenu();
            }
        }

        [Fact]
        public void Buying_a_pet_charges_its_price_and_makes_it_owned()
        {
            GameFixture.BackToMainMenu();
            const int dog = 1; // sold for 2000 coins (Config/Pet.txt)
            int coins = PropRecord.getPropCount("Coin"), pet = PropRecord.getPropCount("Pet"), level = PropRecord.getPetLevel(dog);
            try
            {
                // addPetLevel takes a delta, so -level brings the pet to level 0, not owned, which
                // makes its buy button apply.
                PropRecord.addPetLevel(dog, -level);
                PropRecord.setPropCount("Coin", 2500);
                Host.Run("click TopBarPanel(Clone)/rightPartContent/BtnPet");
                Host.Run("click PetSelectPanel(Clone)/gridContain/pet0/buyButton");
                Host.Run("click NotifyPanel(Clone)/mCanfirmBtn");
                // 2500 - 2000 = 500 coins left, and pet level 1 shows the dog is owned.
                Assert.Equal(500, PropRecord.getPropCount("Coin"));
                Assert.Equal(1, PropRecord.getPetLevel(dog));
            }
            finally
            {
                PropRecord.addPetLevel(dog, level - PropRecord.getPetLevel(dog));
                PropRecord.setPropCount("Pet", pet);
                PropRecord.setPropCount("Coin", coins);
                // The pet list is asked for again after the record is restored.
                TSingleton<PetManager>.Instance.GetPetListRequest();
                GameFixture.BackToMainMenu();
            }
        }

        [Fact]
        public void The_prop_store_before_an_endless_run_sells_a_prop_for_its_coins_and_the_purchase_counts_for_the_daily_task()
        {
            GameFixture.BackToMainMenu();
            const int sprint = 2001; // sold for 500 coins (Config/shop.txt)
            Level third = LevelManager.Instance.LevelDic[3];
            bool passed = third.Pass;
            int coins = PropRecord.getPropCount("Coin"), count = PropRecord.GetItemCount(sprint);
            var tasks = TSingleton<TaskManager>.Instance;
            Task current = tasks.GetCurrentDailyTask();
            // Both PlayerPrefs counters are saved here and written back in finally.
            int bought = UnityEngine.PlayerPrefs.GetInt("PropNum"), collected = UnityEngine.PlayerPrefs.GetInt("dailyTaskCollectCount");
            try
            {
                // The endless mode opens once level 3 is passed.
                third.Pass = true;
                // A daily task of buying two props (Config/task.txt).
                Task purchase = new Task();
                // Init must succeed for task id 3002.
                Assert.True(purchase.Init(3002));
                // Makes the purchase task current, so the buy below counts toward it.
                tasks.OnRefreshDailyTask(purchase);
                PropRecord.setPropCount("Coin", 800);
                Host.Run("click MainMenuPanel(Clone)/mainUIContent/scroll/scrollGrid/GardenMode");
                Host.Run("click TopBarPanel(Clone)/rightPartContent/StartGameBtnPanel/BtnStartGame");
                Assert.True(Host.Shown("PropsStorePanel"), Host.Screen());
                Host.Run("click PropPanel(Clone)/GridParent/" + sprint);
                Host.Run("click PropPanel(Clone)/BtnBuy");
                // 800 - 500 = 300, and the top bar's coin label must show the same value.
                Assert.Equal(300, PropRecord.getPropCount("Coin"));
                Assert.Equal("300", Host.Text("TopBarPanel(Clone)/Currency/Coin/coinValue"));
                Assert.Equal(count + 1, PropRecord.GetItemCount(sprint));
                // One bought prop counts 1 toward the task's two.
                Assert.Equal(1, tasks.GetCurrentDailyTask().CollectCount);
                // Its back button leaves the store for the main menu.
                Host.Run("click NotifyPanel(Clone)/mCanfirmBtn");
                Host.Run("click PropPanel(Clone)/BtnBack");
                Assert.True(Engine.RunUntil(() => !Host.Shown("PropsStorePanel") && Host.MainMenuShown(), 2f), Host.Screen());
            }
            finally
            {
                tasks.OnRefreshDailyTask(current);
                UnityEngine.PlayerPrefs.SetInt("PropNum", bought);
                UnityEngine.PlayerPrefs.SetInt("dailyTaskCollectCount", collected);
                if (PropRecord.GetItemCount(sprint) > count)
                    PropsStoreManager.Instance.network.OnUsePropRequest(sprint, PropRecord.GetItemCount(sprint) - count);
                PropRecord.setPropCount("Coin", coins);
                third.Pass = passed;
                GameFixture.BackToMainMenu();
            }
        }
    }
}
