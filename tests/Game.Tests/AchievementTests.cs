using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
    /// <summary>Achievements: GameCenterData's counters report their thresholds to the game services.</summary>
    public class AchievementTests : GameTest
    {
        /// <summary>GameCenterData binds the models of the first run that asks; a new run binds anew.</summary>
        static GameCenterData Achievements()
        {
            typeof(GameCenterData).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            return GameCenterData.Instance;
        }

        static string[] Reported() => PSDKMgr.Instance.GameServices.Achievements.Keys.OrderBy(k => k).ToArray();

        [Fact]
        public void CounterReportsItsThresholds()
        {
            StartGame();
            var achievements = Achievements();

            achievements.AddDrinkChocolateTimes();
            Assert.Empty(Reported());
            for (int i = 0; i < 4; i++) achievements.AddDrinkChocolateTimes();

            Assert.Equal(new[] { "ACHIEVEMENT_ID_HOTCHOCOLATE1", "ACHIEVEMENT_ID_HOTCHOCOLATE2" }, Reported());
            Assert.All(PSDKMgr.Instance.GameServices.Achievements.Values, p => Assert.Equal(100, p));
        }

        [Fact]
        public void CounterIsKeptAcrossARestart()
        {
            StartGame();
            Achievements().AddHairSalonCompleteTimes();

            Restart();
            Achievements().AddHairSalonCompleteTimes();

            Assert.Equal(new[] { "ACHIEVEMENT_ID_HAIR_MASTER_I" }, Reported());
        }

        [Fact]
        public void CollectionCountsEachItemOnce()
        {
            StartGame();
            var achievements = Achievements();

            for (int i = 0; i < 9; i++) achievements.SetFashionDesignerAchievements("top_00" + i);
            achievements.SetFashionDesignerAchievements("top_000");
            Assert.Empty(Reported());
            achievements.SetFashionDesignerAchievements("top_009");

            Assert.Equal(new[] { "ACHIEVEMENT_ID_FASHIONISTA_I" }, Reported());
        }

        [Theory]
        [InlineData(new[] { 74 }, new string[0])]
        [InlineData(new[] { 75, 150 }, new[] { "ACHIEVEMENT_ID_TOPJUMPER_1", "ACHIEVEMENT_ID_TOPJUMPER_2" })]
        [InlineData(new[] { 225 }, new[] { "ACHIEVEMENT_ID_TOPJUMPER_3" })]
        public void JumpReportsTheTierItReaches(int[] jumps, string[] expected)
        {
            StartGame();
            foreach (var distance in jumps) Achievements().SetTopJumpAhievements(distance);

            Assert.Equal(expected, Reported());
        }
    }

    /// <summary>The profile panel's buttons open the game centre's screens.</summary>
    public class ProfileTests : GameTest
    {
        static GameObject Child(Component parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        [Fact]
        public void ProfileButtonsOpenLeaderboardAndAchievements()
        {
            StartGame();
            var panel = new GameObject("Profile").AddComponent<GameCenter>();
            panel.GameCenterIOS = Child(panel, "GameCenterIOS");
            panel.GameCenterGP = Child(panel, "GameCenterGP");
            panel.LeaderBoardGP = Child(panel, "LeaderBoardGP");
            var leaderboard = Child(panel, "Profile_GameCenter");
            leaderboard.AddComponent<TallenorUINormalButton>();
            var list = Child(panel, "Profile_Achievement");
            list.AddComponent<TallenorUINormalButton>();
            Player.Step();

            Player.Click(leaderboard);
            Assert.Equal(1, PSDKMgr.Instance.GameServices.LeaderboardShown);
            Assert.Equal(0, PSDKMgr.Instance.GameServices.AchievementsShown);
            Player.Click(list);
            Assert.Equal(1, PSDKMgr.Instance.GameServices.AchievementsShown);
        }
    }
}
