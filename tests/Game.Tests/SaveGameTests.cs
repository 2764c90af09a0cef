/*
 * Buys character 1003 through CharacterNetwork twice: first with coins one short of its price,
 * then with 500 over. The first attempt must charge nothing and grant no level; the second must
 * charge the price and own the character at level 1. Coins are set back at the end.
 */
using Assets.Scripts.Character;
using Assets.Scripts.Record;
using Startup;
using Xunit;

namespace Game.Tests
{
    // Purchases are charged against the save game (PropRecord), through the game's network classes.
    [Collection("game")]
    public class SaveGameTests
    {
        private const int Character = 1003; // sold for 3000 coins (Config/player.txt)

        [Fact]
        public void Buying_a_character_spends_its_coins_and_is_refused_when_coins_are_short()
        {
            int coins = PropRecord.getPropCount("Coin");
            var network = new CharacterNetwork();

            PropRecord.setPropCount("Coin", 2999);
            network.BuyCharacterRequest(Character, true);
            Assert.Equal(2999, PropRecord.getPropCount("Coin"));
            // A role level of 0 is how the record shows a character that is not owned.
            Assert.Equal(0, PropRecord.getRoleLevel(Character));
            GameFixture.BackToMainMenu();

            PropRecord.setPropCount("Coin", 3500);
            network.BuyCharacterRequest(Character, true);
            // 3500 - 3000 = 500 left, and level 1 shows the character is now owned.
            Assert.Equal(500, PropRecord.getPropCount("Coin"));
            Assert.Equal(1, PropRecord.getRoleLevel(Character));

            PropRecord.setPropCount("Coin", coins);
            GameFixture.BackToMainMenu();
        }
    }
}
