/*
 * Checks the map hub: building colours and clicks, the star counter and its flying stars, the rank
 * popup and medal, the profile and store popups, avatar photos, renaming, role selection and the
 * first-run guide. OpenMap starts the game by adding a TallenorRoot and keeps the map manager and
 * record model in fields, which many tests adjust before stepping frames. F reads private UI
 * fields by walking the type hierarchy. Child and Button add named objects under a popup, giving
 * its reflection-set arrays and button handlers something to act on. Tests that click the map
 * first wait Slide frames, because clicks made earlier are ignored.
 */
using System;
using System.IO;
using System.Reflection;
using TabTale;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using ZenmeNia;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>The map hub (issue 3): buildings, stars, rank, guide, store, avatar, name and role.</summary>
    public class MapTests : GameTest
    {
        const int Slide = 80; // the map's 2.5 s opening slide, after which it takes input

        /// <summary>
        /// Set by OpenMap. FinishedSceneStarsFlyToTheCounter looks it up again after the map is
        /// entered a second time, since the old manager belonged to the earlier map.
        /// </summary>
        GameMapSceneManager map;
        GameRecordStateModel record;

        /// <summary>
        /// The same hierarchy-walking field reader as in the make-up tests. It throws
        /// MissingFieldException when no type declares the field.
        /// </summary>
        static T F<T>(object o, string field)
        {
            for (var t = o.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (f != null) return (T)f.GetValue(o);
            }
            throw new MissingFieldException(field);
        }

        /// <summary>
        /// Creates an empty object with this name under the parent. Passing false keeps the
        /// parent's local space. GameObject.Find calls and ShowRoleSelect depend on these names.
        /// </summary>
        static GameObject Child(Component parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        /// <summary>
        /// Adds a normal UI button to a new child named key.
        /// RenameSavesTheNameInUpperCaseAndTheMapShowsIt then sets its ButtonID so a click acts as
        /// save.
        /// </summary>
        static GameObject Button(Component parent, string key) => Child(parent, key).AddComponent<TallenorUINormalButton>().gameObject;

        /// <summary>The start enters the map, with its buildings and buttons as the player's table places them.</summary>
        void OpenMap()
        {
            // Adding the root component starts the game. The map manager and record are looked up
            // right after, relying on the map being present by then.
            new GameObject("TallenorRoot").AddComponent<TallenorRoot>();
            map = Object.FindObjectOfType<GameMapSceneManager>();
            record = Get<GameRecordStateModel>();
        }

        /// <summary>
        /// The tint of the building image named after the scene id: grey for a locked building,
        /// white for an open one.
        /// </summary>
        static Color House(TallenorSceneID id) => GameObject.Find(id.ToString()).GetComponent<Image>().color;
        static readonly Color Grey = new Color32(150, 150, 150, 255);

        [Fact]
        public void StartShowsNameRankAndStars()
        {
            OpenMap();
            // Three frames are enough for the header text: a fresh save shows 100th and 0 / 1.
            Player.Step(3);

            Assert.Equal("Map", SceneManager.GetActiveScene().name);
            Assert.Equal(Get<GameGlobalData>().curRoleInfos.name, F<Text>(map, "m_NameText").text);
            Assert.Equal("100th", F<Text>(map, "RankText").text);
            Assert.Equal("0 / 1", F<Text>(map, "m_StarText").text);
        }

        [Fact]
        public void HouseClickZoomsThenEntersItsScene()
        {
            OpenMap();
            Player.Step(Slide);
            // Before any purchase the clinic is locked grey and the jump is open white.
            Assert.Equal(Grey, House(TallenorSceneID.Clinic));
            Assert.Equal(Color.white, House(TallenorSceneID.Jump));

            Player.Click(GameObject.Find("Jump"));
            // Ten frames after the click the map is still the active scene, and the building
            // parent is zooming in past a scale of 1.1.
            Player.Step(10);
            Assert.Equal("Map", SceneManager.GetActiveScene().name);
            Assert.True(map.MapBuildingParent.transform.localScale.x > 1.1f);

            // Twenty-five frames later the jump scene has replaced the map, and the global current
            // scene id has changed to match.
            Player.Step(25);
            Assert.Equal("Jump", SceneManager.GetActiveScene().name);
            Assert.Equal(TallenorSceneID.Jump, Get<GameGlobalData>().CurSceneID);
        }

        [Fact]
        public void SkiRunnerWithTooFewStarsShowsTheStarPopup()
        {
            OpenMap();
            // At flow step 5, 2 of 3 stars are too few for the skiing building. The star popup
            // shows instead and the map stays loaded.
            record.FlowStep = 5;
            record.maxStar = 3;
            record.currentStar = 2;
            Player.Step(Slide);

            Player.Click(GameObject.Find("FreeStyleSkiing"));
            Player.Step(40);

            Assert.NotNull(Object.FindObjectOfType<StarStatePopup>());
            Assert.Equal("Map", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void FinishedSceneStarsFlyToTheCounter()
        {
            OpenMap();
            record.FlowStep = 5;
            record.ShowCompleteTimes = 1;
            record.currentStar = 1;
            Player.Step(3);
            TallenorMainController.EnterScene(TallenorSceneID.Spa);
            Player.Step(3);
            // The scene is finished: its star is recorded, then the player goes back to the map.
            Get<ProgressData>().AddSceneFinishStar(TallenorSceneID.Spa);
            record.currentStar = 2;
            TallenorMainController.EnterScene(TallenorSceneID.Map);
            Player.Step(3);
            map = Object.FindObjectOfType<GameMapSceneManager>();
            Assert.Equal("1 / 3", F<Text>(map, "m_StarText").text);
            Assert.NotNull(map.MapBuildingParent.transform.Find("MapStar(Clone)"));

            Player.Step(50);

            Assert.Equal("2 / 3", F<Text>(map, "m_StarText").text);
            // The bar fill is currentStar over maxStar, 2 / 3 here, compared to three decimal
            // places. The queue of finished scenes is empty once the star is counted.
            Assert.Equal(2f / 3, F<Image>(map, "m_Starbg").fillAmount, 3);
            Assert.Empty(Get<ProgressData>().SceneFinishStar);
        }

        [Fact]
        public void RankButtonShowsTheClimbAsAMedalAndCloseGivesTheMapBack()
        {
            OpenMap();
            record.CharacterFans = 98 * RankItemData.FansPerPlace; // enough for 2nd place
            Player.Step(Slide);
            var rankText = F<Text>(map, "RankText");
            var rankImage = F<Image>(map, "RankImage");
            // The popup, rank image and gym particle are private fields, read here so the test can
            // watch them switch.
            var popup = F<RankPopupControl>(map, "m_RankPop");
            var particle = F<ParticleSystem>(map, "m_GymParticle").gameObject;
            Assert.True(rankText.gameObject.activeSelf);
            Assert.False(popup.gameObject.activeSelf);

            // Fifty frames after the click, the popup is open, the gym particle is hidden, the
            // rank text is replaced by the medal image, and the medal's sprite matches the new
            // place.
            Player.Click(GameObject.Find("rankbutton"));
            Player.Step(50);
            Assert.True(popup.gameObject.activeSelf);
            Assert.False(particle.activeSelf);
            Assert.True(rankImage.gameObject.activeSelf);
            Assert.False(rankText.gameObject.activeSelf);
            Assert.Equal("ranking_2nd", rankImage.sprite.name);

            Player.Click(GameObject.Find("CloseRank"));
            Player.Step(10);
            // Closing the rank popup turns the gym particle back on.
            Assert.False(popup.gameObject.activeSelf);
            Assert.True(particle.activeSelf);
        }

        [Fact]
        public void ProfileAndStoreButtonsOpenTheirPopupsOnceTheSlideIsOver()
        {
            OpenMap();
            Player.Step(3);
            Player.Click(GameObject.Find("OpenProfile"));
            Player.Step(3);
            Assert.Null(Object.FindObjectOfType<GameCenter>()); // the map takes no input while it slides in

            Player.Step(Slide);
            Player.Click(GameObject.Find("MapStore"));
            Player.Step(3);
            // The store click records buttonStore as the store's origin name and opens the popup.
            // The back button closes it within 30 frames.
            Assert.Equal("buttonStore", StoreFlurryManager.mainStoreName);
            Assert.NotNull(Object.FindObjectOfType<TallenorStorePopup>());
            Get<IBackButtonService>().PressBackButton();
            Player.Step(30);
            Assert.Null(Object.FindObjectOfType<TallenorStorePopup>());

            Player.Click(GameObject.Find("OpenProfile"));
            Player.Step(3);
            Assert.NotNull(Object.FindObjectOfType<GameCenter>());
            // While the profile is open, the map's raycaster is off, so map buttons under the
            // popup take no clicks.
            Assert.False(F<UnityEngine.UI.GraphicRaycaster>(map, "mapRayCastControl").enabled);
        }

        /// <summary>
        /// Unlike the make-up Press, frames has no default, so each call states how long its
        /// transition takes.
        /// </summary>
        static void Press(string name, int frames)
        {
            Player.Click(GameObject.Find(name));
            Player.Step(frames);
        }

        /// <summary>
        /// Reads the star counter by object name, which still works after the map is entered again,
        /// where the cached map field would point at the old manager.
        /// </summary>
        static string Stars => GameObject.Find("m_StarText").GetComponent<Text>().text;

        [Fact]
        public void AfterTheFirstRunTheRankStoryGuidesToDressUpThenTheJumpAndTheStarsOpenTheRunner()
        {
            // Uses StartGame and the scene flow instead of OpenMap. After Restart, record is
            // fetched again because the game has started over.
            StartGame();
            record = Get<GameRecordStateModel>();
            record.FlowStep = 1; // the first run is over
            record.ShowCompleteTimes = 1;
            TallenorMainController.EnterScene(TallenorSceneID.Map);
            Player.Step(Slide);
            Assert.True(GameObject.Find("CloseRank").activeInHierarchy); // the rank popup is the map's story

            Press("CloseRank", 35);
            Restart(); // a start again during the DressUp guide goes on with it, with no rank popup
            record = Get<GameRecordStateModel>();
            Player.Step(Slide);
            Assert.Null(GameObject.Find("CloseRank"));
            // The DressUp invitation is logged as an analytics event.
            Assert.Contains(PSDKMgr.Instance.Analytics.Events, e => e.Name == "FirstTimeFlow_14_DU_Invitation");
            Press("GuideButton", 120); // DressUp, an empty scene, goes back to the map
            Assert.Equal(3, record.FlowStep);
            Press("GuideButton", 60);
            Assert.Equal("Jump", SceneManager.GetActiveScene().name);

            // A tap on the slope for each prompt of the jump's three hills, until the contest's total.
            for (int i = 0; i < 100 && GameObject.Find("Jump_NextPlay") == null; i++)
            {
                // Each pass taps and releases at one point, then waits 30 frames. The loop stops
                // when the next-play button appears, and the 100-pass cap keeps it finite if it
                // never does.
                Player.PointerDown(new Vector2(100, 100));
                Player.PointerUp(new Vector2(100, 100));
                Player.Step(30);
            }
            Press("Jump_NextPlay", 100);
            Assert.Equal("Map", SceneManager.GetActiveScene().name);
            // The jump's star makes the counter 1 / 3.
            Assert.Equal("1 / 3", Stars);

            Press("CloseRank", 30);
            // Each round opens make-up, applies three lipsticks and presses next, earning one more
            // star. Two rounds reach 3 / 3, which opens the skiing run.
            foreach (var stars in new[] { "2 / 3", "3 / 3" })
            {
                Press("MakeUp", 60);
                Press("Lipstick", 30);
                foreach (var item in new[] { "Lipstick_001", "Lipstick_002", "Lipstick_003" }) Press(item, 30);
                Player.Step(100);
                Press("nextButton", 150);
                Assert.Equal(stars, Stars);
            }
            Press("FreeStyleSkiing", 60);
            Assert.Equal("FreeStyleSkiing", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void StorePurchaseRecoloursTheUnlockedBuildingOnly()
        {
            OpenMap();
            Player.Step(2);
            Assert.Equal(Grey, House(TallenorSceneID.Clinic));

            // Marking the item bought changes nothing on the map until the store update signal is
            // dispatched. After that, only the clinic turns white and the party stays grey.
            PSDKMgr.Instance.Billing.MarkPurchased("Doctor");
            Get<TallenorStoreUpdateStateSignal>().Dispatch();
            Player.Step(1);

            Assert.Equal(Color.white, House(TallenorSceneID.Clinic));
            Assert.Equal(Grey, House(TallenorSceneID.Party));

            int fullPurchases = 0;   // the whole game bought: told once, not once a building
            Get<StoreFullPurchaseSignal>().AddListener(() => fullPurchases++);
            PSDKMgr.Instance.Billing.MarkPurchased("FullVersion");
            Get<TallenorStoreUpdateStateSignal>().Dispatch();
            Assert.Equal(1, fullPurchases);
        }

        [Fact]
        public void MapWritesTheAvatarPhotoThatTheRoleButtonShows()
        {
            OpenMap();
            Player.Step(5);
            foreach (var name in new[] { "characterAvatarImage", "characterAvatarImageBig", "characterAvatarImageSamll" })
                Assert.True(File.Exists(Path.Combine(DataDir, name + "_gymgirl.png")), name);

            // The role button is made from its resource only after the photos are written, so it
            // can load them.
            var button = Object.Instantiate(Resources.Load<GameShapingRoleButton>("AvatarButton"));
            Player.Step(3);

            var image = F<Image>(button, "m_RoleButton");
            Assert.Equal(880, image.sprite.texture.width);
        }

        [Fact]
        public void RenameSavesTheNameInUpperCaseAndTheMapShowsIt()
        {
            OpenMap();
            Player.Step(3);
            var popup = TallenorMainController.ShowPopup<ShapingNamePopup>("ShapingNamePopup", IModalMaskType.Masked);
            Player.Step(3);
            var input = F<InputField>(popup, "m_InputField");
            input.text = "";
            Player.Step(1);
            // An empty name shows the grey confirm button and hides the active one.
            Assert.True(F<Image>(popup, "conformButton_gray").gameObject.activeSelf);
            Assert.False(F<Image>(popup, "conformButton").gameObject.activeSelf);

            input.text = "Lucy";
            // A save button is added as a child of the popup and given Popup_Save, the id the
            // popup handles as save.
            var save = Button(popup, "Save");
            save.GetComponent<TallenorUINormalButton>().ButtonID = TallenorUIButtonID.Popup_Save;
            Player.Step(1);
            Player.Click(save);
            Player.Step(10);

            // The typed name is stored and shown in upper case, so the input Lucy becomes LUCY.
            Assert.Equal("LUCY", Get<GameGlobalData>().curRoleInfos.name);
            Assert.Equal("LUCY", F<Text>(map, "m_NameText").text);
        }

        /// <summary>
        /// Opens the role popup and fills its two private four-element mark arrays with named
        /// children before stepping. Code that toggles selectSprites or nameSelectSprites then has
        /// objects to work on.
        /// </summary>
        RoleSelectedPopup ShowRoleSelect()
        {
            var popup = TallenorMainController.ShowPopup<RoleSelectedPopup>("RoleSelectPopup", IModalMaskType.Masked);
            foreach (var field in new[] { "selectSprites", "nameSelectSprites" })
            {
                var marks = new GameObject[4];
                for (int i = 0; i < 4; i++) marks[i] = Child(popup, field + i);
                typeof(RoleSelectedPopup).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(popup, marks);
            }
            Player.Step(10);
            return popup;
        }

        [Fact]
        public void RoleSelectSetsTheRoleAndNameAndRefusesBackUntilChosen()
        {
            OpenMap();
            Player.Step(3);
            var popup = ShowRoleSelect();
            // Back is refused until a role is chosen, so the popup stays open.
            Get<IBackButtonService>().PressBackButton();
            Player.Step(10);
            Assert.False(popup.IsClosed);

            // Clicking character2 picks the Ava role. Seventy-five frames later the popup is gone,
            // and the role's name is in the global record and the map's name text.
            Player.Click(Button(popup, "character2"));
            Player.Step(75);

            Assert.Null(Object.FindObjectOfType<RoleSelectedPopup>());
            Assert.Equal(GameRoleID.Ava, Get<GameRoleStateModel>().curGameRoleId);
            Assert.Equal("Mia", Get<GameGlobalData>().curRoleInfos.name);
            Assert.Equal("Mia", F<Text>(map, "m_NameText").text);

            ShowRoleSelect();
            // Once a role has been chosen, back closes a newly opened role popup.
            Get<IBackButtonService>().PressBackButton();
            Player.Step(15);
            Assert.Null(Object.FindObjectOfType<RoleSelectedPopup>());

            popup = ShowRoleSelect();   // its close button, before a girl is picked
            Player.Click(Button(popup, "Close"));
            Player.Step(15);
            Assert.Null(Object.FindObjectOfType<RoleSelectedPopup>());
            // None of the three closes may log an exception.
            Assert.DoesNotContain(Player.Logs, l => l.StartsWith("[Exception]"));
        }
    }
}
