/*
 * Tests GameCenterData's achievement counters by calling its Add and Set methods after StartGame,
 * then reading which achievement ids the game services recorded, sorted by key. Each call to
 * Achievements() clears the private static _instance so that Instance builds the object anew.
 * CounterIsKeptAcrossARestart therefore passes only if the count itself survives Restart while the
 * object is rebuilt. ProfileTests instead leaves the age gate, opens the profile panel and checks
 * the counters the game services keep for each screen they were asked to show.
 */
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
            // Clearing _instance makes the next read of Instance build a new object. If the field
            // is renamed or stops being private static, GetField returns null and the SetValue
            // call throws a NullReferenceException.
            typeof(GameCenterData).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            return GameCenterData.Instance;
        }

        /// <summary>
        /// The ids are sorted so the Assert.Equal checks below compare against a fixed order,
        /// whatever order the ids were reported in.
        /// </summary>
        static string[] Reported() => PSDKMgr.Instance.GameServices.Achievements.Keys.OrderBy(k => k).ToArray();

        [Fact]
        public void CounterReportsItsThresholds()
        {
            StartGame();
            var achievements = Achievements();

            achievements.AddDrinkChocolateTimes();
            // After one call no threshold has been reached, so nothing has been reported.
            Assert.Empty(Reported());
            // Four more calls make five in all. By then the next assert expects both hot chocolate
            // tiers to have been reported.
            for (int i = 0; i < 4; i++) achievements.AddDrinkChocolateTimes();

            Assert.Equal(new[] { "ACHIEVEMENT_ID_HOTCHOCOLATE1", "ACHIEVEMENT_ID_HOTCHOCOLATE2" }, Reported());
            // Every reported achievement carries a progress of 100.
            Assert.All(PSDKMgr.Instance.GameServices.Achievements.Values, p => Assert.Equal(100, p));
        }

        [Fact]
        public void CounterIsKeptAcrossARestart()
        {
            StartGame();
            Achievements().AddHairSalonCompleteTimes();

            // Restart rebuilds the game between the two calls. The first tier is reported after
            // the second call only if the first call's count was kept.
            Restart();
            Achievements().AddHairSalonCompleteTimes();

            Assert.Equal(new[] { "ACHIEVEMENT_ID_HAIR_MASTER_I" }, Reported());
        }

        [Fact]
        public void CollectionCountsEachItemOnce()
        {
            StartGame();
            var achievements = Achievements();

            // The loop adds nine distinct items, top_000 to top_008. Repeating top_000 must not
            // count, so nothing is reported yet. Only the tenth distinct item, top_009, reports
            // the first tier.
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
            // Each distance goes through a freshly built GameCenterData. In the cases, 74 reports
            // nothing, 75 then 150 report tiers 1 and 2, and 225 on its own reports only tier 3.
            foreach (var distance in jumps) Achievements().SetTopJumpAhievements(distance);

            Assert.Equal(expected, Reported());
        }
    }

    /// <summary>The profile panel's buttons open the game centre's screens.</summary>
    public class ProfileTests : GameTest
    {
        [Fact]
        public void AfterAnAgeOfThirteenTheProfileShowsPlayGamesThatOpenTheirScreensAndCloses()
        {
            StartAtAgeGate(15);
            var gate = Object.FindObjectOfType<GameAgeGateManagerView>();
            // Picking the row for 13 and confirming with OK leaves the gate. The test then waits
            // through the map's slide before it opens the profile.
            Player.Click(gate.scrollRect.transform.Find("itemPrefab_13").gameObject);
            Player.Step(40);
            Player.Click(gate.transform.Find("AgeGateOK").gameObject);
            Player.Step(80); // the map's slide
            Player.Click(GameObject.Find("OpenProfile"));
            Player.Step(15);

            Player.Click(GameObject.Find("Profile_GameCenter"));
            // Each button raises only its own counter: the game centre button shows the
            // leaderboard, and the achievement button shows the achievements screen.
            Assert.Equal(1, PSDKMgr.Instance.GameServices.LeaderboardShown);
            Assert.Equal(0, PSDKMgr.Instance.GameServices.AchievementsShown);
            Player.Click(GameObject.Find("Profile_Achievement"));
            Assert.Equal(1, PSDKMgr.Instance.GameServices.AchievementsShown);

            // Close is found under the same parent as the GameCenter component. Fifteen frames
            // after the click, no GameCenter remains in the scene.
            Player.Click(Object.FindObjectOfType<GameCenter>().transform.parent.Find("Close").gameObject);
            Player.Step(15);
            Assert.Null(Object.FindObjectOfType<GameCenter>());
        }
    }
}
