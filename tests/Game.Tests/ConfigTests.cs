using System.Linq;
using Assets.Scripts.Config;
using Xunit;

namespace Game.Tests
{
    // The config tables, as the boot loaded them through the game's own loader (ConfigManager -> RecordCSV).
    [Collection("game")]
    public class ConfigTests
    {
        [Fact]
        public void A_table_row_is_read_by_its_key_with_its_columns()
        {
            var coin = ConfigManager.GetCoinShopConfig(1001);
            Assert.NotNull(coin);
            Assert.Equal(1001, coin.id);
            Assert.True(coin.coin > 0);
            // Days 1 to 7 must each have a sign-in reward row.
            Assert.Equal(7, Enumerable.Range(1, 7).Count(day => ConfigManager.getSigninRewardConfig(day) != null));
        }

        [Fact]
        public void Every_level_segment_names_a_difficulty_whose_segments_exist()
        {
            var levels = ConfigManager.GetLevelConfigList();
            Assert.NotEmpty(levels);
            foreach (int id in levels)
            {
                var level = ConfigManager.GetLevelConfig(id);
                var difficulties = level.GetBlockDifficultyList();
                // A level must give one difficulty per segment.
                Assert.Equal(level.segments, difficulties.Count);
                foreach (int difficulty in difficulties)
                {
                    var config = ConfigManager.GetTrackBlockSegmentDifficultyConfig(difficulty);
                    Assert.NotNull(config);
                    // trackBlockSegment holds segment ids split by '|', and each id must have its
                    // own segment row.
                    foreach (int segment in CoreUtility.ParseStringToIntList(config.trackBlockSegment, new[] { '|' }))
                        Assert.NotNull(ConfigManager.GetTrackBlockSegmentConfig(segment));
                }
            }
        }

        [Fact]
        public void Every_shop_row_sells_an_item_that_exists()
        {
            var rows = ConfigManager.GetShopConfig(1);
            Assert.NotEmpty(rows);
            foreach (var row in rows)
                Assert.NotNull(ConfigManager.GetItemConfig(row.itemID));
        }
    }
}
