/*
 * Drives the make-up scene through the test player and checks four things: its menu, what an item
 * paints on the head, the star signal and achievement records, and direct eye and brow texture
 * changes. Most tests call EnterMakeup first. It clears two static singletons by reflection,
 * starts the game, records every star signal into the stars list, and enters the scene. Press
 * clicks an object found by name, then runs frames so the click's effects settle before asserts
 * read tabs, item buttons or renderer textures. F reads private fields such as a tab's lock
 * object.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using ZenmeNia;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>Make-up (issue 13): tabs, item wheel, applying and clearing, stars, eye and brow textures.</summary>
    public class MakeupTests : GameTest
    {
        /// <summary>
        /// Every (n, score) pair the star signal sends during one test, in order. xUnit builds a
        /// new class instance for each test, so the list starts empty.
        /// </summary>
        readonly List<(int, int)> stars = new List<(int, int)>();

        void EnterMakeup()
        {
            // Nulls both static instance fields before StartGame, so the asserts do not read
            // make-up or game-center state left by an earlier test in the same process.
            typeof(MakeupRoleData).GetField("s_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(GameCenterData).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            StartGame();
            // The listener is added after the game starts and before the scene is entered, so it
            // catches every star the scene gives.
            Get<GenerateStarSingal>().AddListener((n, score) => stars.Add((n, score)));
            TallenorMainController.EnterScene(TallenorSceneID.MakeUp);
            // Sixty frames let the scene load and its menu build before tests look for buttons by
            // name.
            Player.Step(60);
        }

        static void Press(string name, int frames = 30)
        {
            Player.Click(GameObject.Find(name));
            Player.Step(frames);
        }

        static TallenorRoleEntity Role => Get<TallenorRoleControl>().CurRole;
        /// <summary>
        /// Reads a named texture from the material on one renderer of the current role. The tests
        /// sample pixel (256, 256) of the head's second layer to see whether lipstick is on.
        /// </summary>
        static Texture2D Layer(TallenorRoleRendererID renderer, string property) => (Texture2D)Role.Body.GetRenderer(renderer).material.GetTexture(property);
        /// <summary>
        /// The names of all item buttons on screen, sorted so that Items[0] is the lowest-numbered
        /// item, for example Lipstick_001.
        /// </summary>
        static string[] Items => Object.FindObjectsOfType<MakeupItemButton>().Select(b => b.name).OrderBy(n => n).ToArray();

        [Fact]
        public void MenuShowsTabsLocksItemWheelAndClearButton()
        {
            EnterMakeup();
            var tabs = Object.FindObjectsOfType<MakeupCategoryButton>().ToDictionary(b => b.name);
            Assert.Equal(new[] { "Cheek", "Eyelash", "Eyeline", "Eyeshadow", "Lipgloss", "Lipstick", "Painting" }, tabs.Keys.OrderBy(k => k));
            // A tab counts as locked when its private m_Lock object is active. Cheek is one of
            // these, which is why pressing it below leaves the eyeshadow items in place.
            Assert.Equal(new[] { "Cheek", "Eyelash", "Lipgloss", "Painting" }, tabs.Values.Where(t => F<GameObject>(t, "m_Lock").activeSelf).Select(t => t.name).OrderBy(k => k));
            Assert.Equal(12, Items.Length);
            Assert.All(Items, n => Assert.StartsWith("Eyeshadow_", n));
            Assert.NotNull(GameObject.Find("Makeup_Clear"));

            Press("Cheek");
            Assert.All(Items, n => Assert.StartsWith("Eyeshadow_", n));
            Press("Lipstick");
            Assert.Equal("Lipstick_001", Items[0]);
            Assert.Single(Object.FindObjectsOfType<MakeupClearButton>());
        }

        [Fact]
        public void ItemPaintsTheFaceGivesStarOnceAndClearTakesItOff()
        {
            EnterMakeup();
            Press("Lipstick");
            Press("Lipstick_003");
            // White at the centre pixel means the lipstick is painted. After the clear below, the
            // same pixel is transparent.
            Assert.Equal(Color.white, Layer(TallenorRoleRendererID.Head, "_Head_Layer2Tex").GetPixel(256, 256));
            Assert.Equal(3, MakeupRoleData.Instance.GetTextureIndex(TallenorMakeupCategory.Lipstick));
            // Item 003 is stored as texture index 3 and sends one star signal, (3, 35). Its
            // achievement key is Lipstick_3.
            Assert.Equal(new[] { (3, 35) }, stars);
            Assert.Contains("Lipstick_3", Get<GameCenterRecordModel>().MakeUpAchievementsList);

            Press("Makeup_Clear");
            Assert.Equal(Color.clear, Layer(TallenorRoleRendererID.Head, "_Head_Layer2Tex").GetPixel(256, 256));
            Assert.Equal(0, MakeupRoleData.Instance.GetTextureIndex(TallenorMakeupCategory.Lipstick));
            // Applying the item again after a clear paints it again, but the star list stays at
            // its single entry.
            Press("Lipstick_003");
            Assert.Equal(Color.white, Layer(TallenorRoleRendererID.Head, "_Head_Layer2Tex").GetPixel(256, 256));
            Assert.Single(stars);
        }

        [Fact]
        public void StarScoreAndAchievementRules()
        {
            EnterMakeup();
            // With MakeupComplete set, the first eyeline item scores (3, 25) instead of the 35 the
            // lipstick gave.
            Get<GameRecordStateModel>().MakeupComplete = true;
            Press("Eyeline");
            Press("Eyeline_002");
            // The same item again paints nothing and gives nothing.
            Press("Eyeline_002");
            Assert.Equal(new[] { (3, 25) }, stars);

            Get<GameRecordStateModel>().MakeupComplete = false;
            // Nine more distinct items, 003 to 011, get two frames each. With Eyeline_002 that
            // makes ten stars, and the last one scores 35 now that MakeupComplete is false.
            for (int i = 3; i <= 11; i++) Press($"Eyeline_{i:D3}", 2);
            Assert.Equal(10, stars.Count);
            Assert.Equal((3, 35), stars.Last());
            // The tenth made-up item is the first make-up achievement.
            Assert.Equal(10, Get<GameCenterRecordModel>().MakeUpAchievementsList.Count);
            // The platform's achievement list gets exactly one entry at the tenth item.
            Assert.Single(TabTale.Plugins.PSDK.PSDKMgr.Instance.GameServices.Achievements);
        }

        [Fact]
        public void EyeAndBrowTextures()
        {
            // This test never enters the scene. It creates the main role directly and calls the
            // static texture setters on it.
            StartGame();
            var role = Get<TallenorRoleControl>().GetOrCreateMainRole("player", "Tallenor", true);
            // Indices are zero-based against the file names: index 4 gives eyebrow_005 and index 0
            // gives eye_001.
            MakeupNewControl.ChangeMakeupTexture(role, TallenorMakeupCategory.Eyebrow, 4);
            MakeupNewControl.ChangeMakeupTexture(role, TallenorMakeupCategory.Eyecolor, 0);
            Assert.StartsWith("eyebrow_005", role.Body.GetRenderer(TallenorRoleRendererID.EyeBrow).material.mainTexture.name);
            Assert.StartsWith("eye_001", role.Body.GetRenderer(TallenorRoleRendererID.EyeBall).material.mainTexture.name);
            MakeupNewControl.SetRandomEye(role);
            // A random eye must be one of eyecolor_001 through eyecolor_010.
            Assert.Matches("^eyecolor_0(0[1-9]|10)$", role.Body.GetRenderer(TallenorRoleRendererID.EyeBall).material.mainTexture.name);
        }

        /// <summary>
        /// Looks up the field on the object's own type, then on each base type in turn, so private
        /// fields declared on a parent class are found too. Throws MissingFieldException when no
        /// type in the chain declares it.
        /// </summary>
        static T F<T>(object o, string field)
        {
            for (var t = o.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (f != null) return (T)f.GetValue(o);
            }
            throw new System.MissingFieldException(field);
        }
    }
}
