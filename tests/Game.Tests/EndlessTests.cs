using Assets.Scripts.Config;
using Assets.Scripts.Record;
using Startup;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // An endless run, from the main menu through the prop store, to the runner's death and the result.
    [Collection("game")]
    public class EndlessTests
    {
        private const int Silver = 1005; // item_type 2, worth 50 (Config/Item.txt)

        [Fact]
        public void An_endless_run_that_ends_in_death_credits_its_coins_and_returns_to_the_main_menu()
        {
            GameFixture.BackToMainMenu();
            Level third = LevelManager.Instance.LevelDic[3];
            bool passed = third.Pass, first = PropRecord.GetEndlessFirst();
            int coins = PropRecord.getPropCount("Coin"), energy = PropRecord.getPropCount("Energy");
            int diamonds = PropRecord.getPropCount("Diamond"), pet = PropRecord.getPropCount("Pet");
            try
            {
                // The endless mode opens once level 3 is passed; no pet adds its bonus to the coins.
                third.Pass = true;
                PropRecord.setPropCount("Pet", 0);
                Host.Run("click MainMenuPanel(Clone)/mainUIContent/scroll/scrollGrid/GardenMode");
                Host.Run("click TopBarPanel(Clone)/rightPartContent/StartGameBtnPanel/BtnStartGame");
                Host.Run("click PropPanel(Clone)/startBtn");
                Assert.True(Engine.RunUntil(() => GamePlayer.Instance != null && GamePlayer.Instance.Status == GamePlayer.PlayerStatus.Running, 30f), Host.Screen());

                GamePlayer player = GamePlayer.Instance;
                var storage = GameController.Instance.GetItemStorage(ItemDefine.ItemGeneralType.Currency);
                for (int i = 0; i < 3; i++)
                {
                    Vector3 at = player.transform.position + new Vector3(6f + 2f * i, 1f, 0f);
                    player.GetTrackBlockWithPosition(at).AddGeneralItem(Silver, at);
                }
                Assert.True(Engine.RunUntil(() => storage.GetNum(Silver) == 3, 5f), "the silver coins were not collected");

                // The runner dies at the first obstacle and is offered a revive; giving up settles the run.
                Assert.True(Engine.RunUntil(() => Host.Find("InGameNoticePanel(Clone)/reliveUIContent/BtnGiveUp") != null, 60f), Host.Screen());
                int worth = 0;
                foreach (var item in GameController.Instance.GetColletionList())
                {
                    int type = ConfigManager.GetItemConfig(item.id).item_type;
                    worth += type == 0 ? item.num : type == 1 ? item.num * 5 : type == 2 ? item.num * 50 : 0;
                }
                Host.Run("click InGameNoticePanel(Clone)/reliveUIContent/BtnGiveUp");
                Assert.True(Engine.RunUntil(() => Host.Find("InGameNoticePanel(Clone)/resultUIContent/BtnBack") != null, 10f), Host.Screen());
                Assert.Equal(coins + (int)(worth * 0.05), PropRecord.getPropCount("Coin"));

                Host.Run("click InGameNoticePanel(Clone)/resultUIContent/BtnBack");
                Assert.True(Engine.RunUntil(Host.MainMenuShown, 30f), Host.Screen());
            }
            finally
            {
                if (GamePlayer.Instance != null && !Host.MainMenuShown())
                {
                    Host.Run("key Escape");
                    Host.Run("key Escape");
                    Engine.RunUntil(Host.MainMenuShown, 30f);
                }
                third.Pass = passed;
                PropRecord.SetEndlessFirst(first);
                PropRecord.setPropCount("Pet", pet);
                PropRecord.setPropCount("Coin", coins);
                PropRecord.setPropCount("Energy", energy);
                PropRecord.setPropCount("Diamond", diamonds);
                GameFixture.BackToMainMenu();
            }
        }
    }
}
