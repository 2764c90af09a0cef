/*
 * Checks the config tables the booted game has loaded. A coin-shop row is read by its key. Each
 * level's segment chain resolves through its difficulty configs to segment configs. Placement
 * points parse under a comma-decimal culture, and shop rows name items that exist. The tests read
 * shared static config and sit in the "game" collection.
 */
using System.Globalization;
using System.Linq;
using Assets.Scripts.Config;
using UnityEngine;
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
            // Days 1 to 7 must each have a sign-in reward row; Count keeps only the non-null ones,
            // so it equals 7 only when all seven exist.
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
                // A level must list one difficulty per segment; a level with 3 segments gives
                // three difficulty ids.
                Assert.Equal(level.segments, difficulties.Count);
                foreach (int difficulty in difficulties)
                {
                    var config = ConfigManager.GetTrackBlockSegmentDifficultyConfig(difficulty);
                    Assert.NotNull(config);
                    // The trackBlockSegment field holds '|'-separated ids, and each id must
                    // resolve to a segment config.
                    foreach (int segment in CoreUtility.ParseStringToIntList(config.trackBlockSegment, new[] { '|' }))
                        Assert.NotNull(ConfigManager.GetTrackBlockSegmentConfig(segment));
                }
            }
        }

        // A track item's placement point (Config/ItemPlace.txt) on a phone whose locale writes a decimal comma.
        [Fact]
        public void A_placement_point_reads_its_dot_decimals_in_any_locale_and_a_row_without_points_places_at_the_centre()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                // In de-DE, "1.5" read with the current culture would not come out as 1.5.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                // Going by the asserts, "0|1.5|-2|1" gives a point with y 1.5 and z -2.
                Vector3 point = new ItemPlaceConfig { position1 = "0|1.5|-2|1" }.GetPlacePosition(1);
                Assert.Equal(1.5f, point.y);
                Assert.Equal(-2f, point.z);
                // A string with only two fields yields Vector3.zero.
                Assert.Equal(Vector3.zero, new ItemPlaceConfig { position1 = "0|1" }.GetPlacePosition(1));
            }
            finally
            {
                // Restoring the culture keeps later tests in this process from running under
                // de-DE.
                CultureInfo.CurrentCulture = culture;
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
