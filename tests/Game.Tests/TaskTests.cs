/*
 * Exercises two main-menu features, each restored in finally. The daily-task refresh must charge
 * 300 coins per task left and roll a task id different from the one stored for the day. The
 * nickname dialog must refuse names that contain a sensitive word and store a clean name under
 * "NickName".
 */
using Assets.Scripts.Record;
using Startup;
using Xunit;

namespace Game.Tests
{
    // The daily task and the nickname, from the main menu's task and settings buttons.
    [Collection("game")]
    public class TaskTests
    {
        [Fact]
        public void Refreshing_the_daily_task_charges_300_coins_per_task_taken_and_rolls_another_task()
        {
            GameFixture.BackToMainMenu();
            var tasks = TSingleton<TaskManager>.Instance;
            Task current = tasks.GetCurrentDailyTask();
            int coins = PropRecord.getPropCount("Coin");
            try
            {
                // A known task below the top level, so that it may be refreshed (Config/task.txt).
                Task task = new Task();
                Assert.True(task.Init(1001));
                // Task 1001 becomes the current daily task before the refresh.
                tasks.OnRefreshDailyTask(task);
                PropRecord.setPropCount("Coin", 2000);
                // The expected charge is computed before the refresh: with 2 tasks left it is 600,
                // well within the 2000 coins set.
                int cost = 300 * tasks.GetLeftNum();
                // The day's stored task id before the refresh, compared with the new task's id
                // below.
                int stored = UnityEngine.PlayerPrefs.GetInt("TaskId");

                Host.Run("click MainMenuPanel(Clone)/mainUIContent/leftBtns/BtnTask");
                Host.Run("click TaskPanel(Clone)/TaskMainContent/taskBtn/taskBtnSprite");
                Assert.True(Host.Shown("NotifyPanel"), Host.Screen());
                // Confirming the notice is what charges the coins and rolls the task.
                Host.Run("click NotifyPanel(Clone)/mCanfirmBtn");
                Assert.Equal(2000 - cost, PropRecord.getPropCount("Coin"));
                // The new task is rolled until it differs from the one stored for the day.
                Assert.NotEqual(stored, tasks.GetCurrentDailyTask().LocalData.id);
            }
            finally
            {
                tasks.OnRefreshDailyTask(current);
                PropRecord.setPropCount("Coin", coins);
                GameFixture.BackToMainMenu();
            }
        }

        [Fact]
        public void A_nickname_from_the_sensitive_word_list_is_refused_and_a_clean_one_is_saved()
        {
            GameFixture.BackToMainMenu();
            const string input = "CreatRolePanel(Clone)/Anchor_Center/CreateRole/RoleName";
            // The current nickname, or an empty string when none is stored, written back in
            // finally.
            string name = PropRecord.GetString("NickName", string.Empty);
            try
            {
                Host.Run("click MainMenuPanel(Clone)/mainUIContent/leftBtns/BtnSetting");
                Host.Run("click SystemSettingsPanel(Clone)/BtnChangeNickName");

                // "admin" is in Config/SensitiveWord.txt; a name that holds it is refused too.
                foreach (string refused in new[] { "admin", "admin7" })
                {
                    // The type command writes the text into the name input before OK is clicked.
                    Host.Run("type " + input + " " + refused);
                    Host.Run("click CreatRolePanel(Clone)/Anchor_Center/CreateRole/BtnOk");
                    Assert.True(Host.Shown("NotifyPanel"), Host.Screen());
                    // A refused name must leave the stored nickname unchanged.
                    Assert.Equal(name, PropRecord.GetString("NickName", string.Empty));
                    Host.Run("click NotifyPanel(Clone)/mCanfirmBtn");
                }

                Host.Run("type " + input + " Rider42");
                Host.Run("click CreatRolePanel(Clone)/Anchor_Center/CreateRole/BtnOk");
                // A clean name is stored as typed.
                Assert.Equal("Rider42", PropRecord.GetString("NickName", string.Empty));
                Assert.False(Host.Shown("CreateRolePanel"), Host.Screen());
            }
            finally
            {
                PropRecord.SetString("NickName", name);
                GameFixture.BackToMainMenu();
            }
        }
    }
}
