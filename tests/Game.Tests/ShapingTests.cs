/*
 * Tests cover the face shaping scene: the category tabs and their option buttons, options that
 * change the head's blend shapes or textures and are saved, and options locked behind a rewarded
 * video or a purchase. Each test enters the scene, clicks tabs and options by their object names,
 * then reads the head renderer's blend shape weights and the saved role data, often again after
 * Restart to prove the choice persists. Face reads six consecutive weights, and the face
 * category's weights start at index 6.
 */
using System.Linq;
using System.Reflection;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using ZenmeNia;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>Face shaping (issue 14): the tabs and options, a free option on the face and saved, the locked tiers.</summary>
    public class ShapingTests : GameTest
    {
        /// <summary>
        /// Searches the type and its base types, since private fields declared in a base class
        /// aren't returned for the derived type; a missing field throws MissingFieldException.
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

        void EnterShaping()
        {
            StartGame();
            TallenorMainController.EnterScene(TallenorSceneID.Shaping);
            // Ten frames let the scene build its tabs before anything is found by name.
            Player.Step(10);
        }

        static void Click(string name)
        {
            Player.Click(GameObject.Find(name));
            // Five frames let the click take effect before the next step reads the result.
            Player.Step(5);
        }

        /// <summary>The face's blend shape weights of a category's six shapes (face from 6).</summary>
        static float[] Face(int start)
        {
            // Reads weights start to start + 5 of the current role's head renderer, in order.
            var head = Get<TallenorRoleControl>().CurRole.Body.GetRenderer(TallenorRoleRendererID.Head);
            var weights = new float[6];
            for (int i = 0; i < 6; i++) weights[i] = head.GetBlendShapeWeight(start + i);
            return weights;
        }

        [Fact]
        public void TabsComeFromShapingDataAndATabShowsItsOptions()
        {
            EnterShaping();
            foreach (var tab in new[] { "Eyebrow", "Eyecolor", "Eye", "Face", "Mouth", "Nose", "Skin" })
                Assert.NotNull(GameObject.Find(tab));

            Click("Face");
            var face = GameObject.Find("Face").GetComponent<ShapingCategoryButton>();
            // The selected tab shows the focus sprite and loses it when another tab is picked.
            Assert.Equal("btn_item_focus", F<Image>(face, "m_CategoryBG").sprite.name);
            Assert.Equal(6, Object.FindObjectsOfType<ShapingItemButton>().Length);
            Assert.NotNull(GameObject.Find("Face_006"));

            Click("Skin");
            Assert.Equal("btn_item_normal", F<Image>(face, "m_CategoryBG").sprite.name);
            // The face options are destroyed when the skin tab opens; skin has eight options
            // against the face's six.
            Assert.Null(GameObject.Find("Face_001"));
            Assert.Equal(8, Object.FindObjectsOfType<ShapingItemButton>().Length);
        }

        [Fact]
        public void FreeOptionChangesTheFaceAndIsSaved()
        {
            EnterShaping();
            Click("Face");

            Click("Face_004");

            // Face_004 sets the fourth face weight to 100 and zeroes the others; it is saved as
            // facesize 3, one less than the option's number.
            Assert.Equal(new float[] { 0, 0, 0, 100, 0, 0 }, Face(6));
            Assert.Equal(3, Get<GameRoleStateModel>().selectRoleDB.facesize);
            Restart();
            Assert.Equal(3, Get<GameRoleStateModel>().selectRoleDB.facesize);
        }

        [Fact]
        public void EyebrowAndEyeColourChangeTheFaceAndAreSaved()
        {
            EnterShaping();
            var role = Get<TallenorRoleControl>().CurRole;
            Click("Face");
            Click("Face_004");
            Click("Eyebrow");
            // The eyebrow tab uses makeup buttons, twelve of them, not shaping buttons.
            Assert.Equal(12, Object.FindObjectsOfType<MakeupItemButton>().Length);
            Click("Eyebrow_005");
            Click("Eyecolor");
            Assert.Null(GameObject.Find("Eyebrow_005"));
            Click("Eyecolor_003");

            // The asserted texture names are eyebrow_006 for Eyebrow_005 and eyecolor_004 for
            // Eyecolor_003.
            Assert.StartsWith("eyebrow_006", role.Body.GetRenderer(TallenorRoleRendererID.EyeBrow).material.mainTexture.name);
            Assert.StartsWith("eyecolor_004", role.Body.GetRenderer(TallenorRoleRendererID.EyeBall).material.mainTexture.name);
            var head = role.Body.GetRenderer(TallenorRoleRendererID.Head);
            // Weight 9 is the face's fourth shape (6 + 3), set by Face_004; the other weights at
            // 100 were not changed by this test.
            Assert.Equal(new[] { 4, 9, 14, 18 }, Enumerable.Range(0, 24).Where(i => head.GetBlendShapeWeight(i) == 100)); // the features not picked stay
            Restart();
            // After a restart the saved eyebrow is 5 and the saved eyeball 4.
            Assert.Equal(5, Get<GameRoleStateModel>().selectRoleDB.eyebrow);
            Assert.Equal(4, Get<GameRoleStateModel>().selectRoleDB.eyeball);
        }

        [Fact]
        public void BackReturnsToTheMap()
        {
            EnterShaping();
            Click("Back");
            Player.Step(10);
            Assert.Equal(TallenorSceneID.Map, Get<GameGlobalData>().CurSceneID);
        }

        [Fact]
        public void LockedOptionsTryTheirUnlockAndStayLocked()
        {
            EnterShaping();
            Click("Face");
            var before = Face(6);

            // With no rewarded video ready, Face_002 can't unlock.
            PSDKMgr.Instance.Ads.RewardedReady = false;
            Click("Face_002"); // rewarded video, none ready
            Click("Face_003"); // bought in the store
            // Neither locked option changed a weight or the saved face size, and the purchase one
            // opened the store.
            Assert.Equal(before, Face(6));
            Assert.Equal(0, Get<GameRoleStateModel>().selectRoleDB.facesize);
            Assert.NotNull(Object.FindObjectOfType<TallenorStorePopup>());
        }

        [Fact]
        public void AWatchedVideoUnlocksTheOptionWithItsEffect()
        {
            EnterShaping();
            Click("Face");
            // Without the ready flag cleared, the rewarded video counts as watched.
            Click("Face_002"); // rewarded video, watched
            // Index 1 is the face's second shape, so Face_002 took effect.
            Assert.Equal(100, Face(6)[1]);
            // The unlock plays a particle effect whose instance is a child of the option.
            Assert.Contains(GameObject.Find("Face_002").GetComponentsInChildren<Transform>(), t => t.name.StartsWith("particle_getfree"));
        }

        [Fact]
        public void TiersFollowTheOptionAndTheCurrentSizeIsFree()
        {
            StartGame();
            // The saved face size is set before the scene is entered, so the scene builds its
            // locks from it.
            Get<GameRoleStateModel>().selectRoleDB.facesize = 2;
            TallenorMainController.EnterScene(TallenorSceneID.Shaping);
            Player.Step(10);
            Click("Face");
            Click("Eye");
            // With face size 2, Eye_001 is free and Eye_003 needs a purchase, and Skin_002 is
            // free.
            Assert.Equal(TallenorLockType.Non, GameObject.Find("Eye_001").GetComponent<ShapingItemButton>().m_LockType);
            Assert.Equal(TallenorLockType.IAP, GameObject.Find("Eye_003").GetComponent<ShapingItemButton>().m_LockType);
            Click("Skin");
            Assert.Equal(TallenorLockType.Non, GameObject.Find("Skin_002").GetComponent<ShapingItemButton>().m_LockType);
            Click("Face");
            // Face_003 matches the saved size 2, so it is free and sets weight index 2.
            Click("Face_003");
            Assert.Equal(100, Face(6)[2]);

            // Face_002 also applies here, moving the saved size to 1.
            Click("Face_002");
            Assert.Equal(100, Face(6)[1]);
            Assert.Equal(1, Get<GameRoleStateModel>().selectRoleDB.facesize);
        }
    }
}
