/*
 * Drives the game through its UI host and engine to check two rules against the save game in
 * PropRecord. A level run must not start or spend energy while the level is locked or energy is
 * zero, and a character upgrade charges coins only below the top level. Each test returns to the
 * main menu, records every value it will change, and writes those values back in a finally block
 * before returning to the menu again, so other tests in the shared "game" collection find the save
 * game as it was.
 */
using Assets.Scripts.Character;
using Assets.Scripts.Network.Message;
using Assets.Scripts.Record;
using Startup;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The rules the jobs rest on: what opens a level run, and what a character upgrade costs.
    [Collection("game")]
    public class RuleTests
    {
        /// <summary>
        /// Scene index that Application.loadedLevel must still report after a refused start,
        /// showing no level scene was loaded.
        /// </summary>
        private const int MainScene = 2;

        [Fact]
        public void A_level_run_is_refused_while_the_level_is_locked_or_energy_is_short_and_nothing_is_spent()
        {
            GameFixture.BackToMainMenu();
            int energy = PropRecord.getPropCount("Energy");
            int star = PropRecord.getLevelStar(1);
            try
            {
                // Level 2, the second board, opens only once level 1 has a star.
                PropRecord.setLevelStar(1, 0);
                // LevelGrid1 is the second level's button (LevelGrid0 opens level 1 in RunTests),
                // so this tries the locked level through the normal UI path.
                Host.Run("click TopBarPanel(Clone)/rightPartContent/StartGameBtnPanel/BtnStartGame");
                Host.Run("click LevelGrid1");
                Host.Run("click LevelPanel(Clone)/mLevelTarget/BtnStartGame");
                // Two seconds of engine time give a scene load or an energy charge the chance to
                // happen, so the asserts below show a real refusal and not merely that nothing had
                // run yet.
                Engine.Run(2f);
                Assert.Equal(MainScene, Application.loadedLevel);
                Assert.Equal(energy, PropRecord.getPropCount("Energy"));
                Assert.True(Host.Shown("NotifyPanel"), Host.Screen());
                // Closing the notice and backing out of both level panels returns to the main menu
                // before the second case, which bypasses the UI.
                Host.Run("click NotifyPanel(Clone)/mCanfirmBtn");
                Host.Run("click LevelPanel(Clone)/mLevelTarget/BtnBack");
                Host.Run("click LevelPanel(Clone)/mLevelSelect/BtnSelectBack");

                // Level 1 is always open, but not without its energy.
                PropRecord.setPropCount("Energy", 0);
                // Asks for a level 1 fight directly, without the level panel; with energy set to
                // 0, only the energy check can stop it.
                TSingleton<FightMsg>.Instance.FightRequest(1, 0);
                Engine.Run(2f);
                Assert.Equal(MainScene, Application.loadedLevel);
                Assert.Equal(0, PropRecord.getPropCount("Energy"));
                Assert.True(Host.Shown("NotifyPanel"), Host.Screen());
                Host.Run("click NotifyPanel(Clone)/mCancelBtn");
            }
            finally
            {
                PropRecord.setPropCount("Energy", energy);
                PropRecord.setLevelStar(1, star);
                GameFixture.BackToMainMenu();
            }
        }

        [Fact]
        public void A_character_upgrade_charges_the_next_levels_price_and_stops_at_the_top_level()
        {
            GameFixture.BackToMainMenu();
            const int character = 1002; // owned from the start; levels 1-5, reaching level n costs 500n coins (Config/playerlevel.txt)
            int coins = PropRecord.getPropCount("Coin");
            int level = PropRecord.getRoleLevel(character);
            var network = new CharacterNetwork();
            try
            {
                // addRoleLevel takes a delta, so 1 - level puts the character at level 1 from any
                // level: at level 3 the delta is -2.
                PropRecord.addRoleLevel(character, 1 - level);
                // At level 1, reaching level 2 costs 500 × 2 = 1000, so 1100 coins leave the 100
                // checked below.
                PropRecord.setPropCount("Coin", 1100);
                network.StrenthCHaracterRequest(character);
                Assert.Equal(2, PropRecord.getRoleLevel(character));
                Assert.Equal(100, PropRecord.getPropCount("Coin"));

                // The same delta puts the character at its top level 5, and 10000 coins are more
                // than any price, so only the level cap can refuse this upgrade.
                PropRecord.addRoleLevel(character, 5 - PropRecord.getRoleLevel(character));
                PropRecord.setPropCount("Coin", 10000);
                network.StrenthCHaracterRequest(character);
                Assert.Equal(5, PropRecord.getRoleLevel(character));
                Assert.Equal(10000, PropRecord.getPropCount("Coin"));
            }
            finally
            {
                // Restores the starting level as a delta from whatever level the test left.
                PropRecord.addRoleLevel(character, level - PropRecord.getRoleLevel(character));
                PropRecord.setPropCount("Coin", coins);
                GameFixture.BackToMainMenu();
            }
        }
    }
}
