/*
 * Plays the restaurant scene the way a player would: dragging food icons onto the table target,
 * swiping, dropping decoration items on the dish and pressing Finish, stepping frames at 30 a
 * second through Player. Screen points come from world positions, projected through the UI camera
 * or through a mini-game's own model camera, and private state is read by reflection through F.
 * Enter starts the game, enters the scene and hooks the star signal, so every star awarded
 * afterwards lands in the stars list as a star and score pair. The mini-game tests then check that
 * list, the dish's decorations in RestaurantGameData, and the main UI sliding back to x 0.
 */
using System;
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
    /// <summary>The restaurant (issue 12): the food menu, the five cooking mini-games, eating and the award.</summary>
    public class RestaurantTests : GameTest
    {
        /// <summary>
        /// Filled by the listener that Enter adds; a fresh list for each test, since xUnit makes a
        /// new instance for each one.
        /// </summary>
        readonly List<(int star, int score)> stars = new List<(int, int)>();

        /// <summary>
        /// Walks from the runtime type up through each base type, because GetField with Instance
        /// does not return private fields declared on a base class. The first match wins, a missing
        /// name throws MissingFieldException, and a wrong T throws on the cast.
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

        static GameObject Go(string name) => GameObject.Find(name);
        static Camera UICamera => Go("Camera_UI").GetComponent<Camera>();
        /// <summary>
        /// Converting to a Vector2 drops the depth and leaves the pixel point that Player.Drag
        /// takes.
        /// </summary>
        static Vector2 UI(string name) => UICamera.WorldToScreenPoint(Go(name).transform.position);
        static RestaurantSceneManager Scene => Object.FindObjectOfType<RestaurantSceneManager>();
        static GameObject MainUI => Go("mainUI");
        /// <summary>
        /// Reads the private handTrans of the UI control; the guide hand counts as shown only while
        /// its object is active.
        /// </summary>
        static bool GuideShown => F<Transform>(Object.FindObjectOfType<RestaurantUIControl>(), "handTrans").gameObject.activeSelf;

        void Enter()
        {
            StartGame();
            TallenorMainController.EnterScene(TallenorSceneID.Restaurant);
            Player.Step(30);
            // Added after the entry frames, so only stars awarded from here on reach the list.
            Get<GenerateStarSingal>().AddListener((star, score) => stars.Add((star, score)));
        }

        /// <summary>Drags a food icon onto the table and waits for the mini-game's pop-in.</summary>
        T Open<T>(FoodType food) where T : Component
        {
            // Eight moves from the icon to the table; 20 frames allow the pop-in, and null comes
            // back if nothing opened.
            Player.Drag(UI(food.ToString()), UI("trigerTarget"), 8);
            Player.Step(20);
            return Object.FindObjectOfType<T>();
        }

        /// <summary>
        /// For objects drawn by a mini-game's model camera rather than by the UI camera.
        /// </summary>
        static Vector2 Seen(Camera camera, string name) => camera.WorldToScreenPoint(Go(name).transform.position);

        /// <summary>Drags a decoration item of the mini-game's panel to a screen point.</summary>
        static void Drop(string item, Vector2 to)
        {
            Player.Drag(UI(item), to, 6);
            Player.Step(10);
        }

        void Finish(float eat = 12)
        {
            Player.Click(Go("FinishGame"));
            // Seconds of eating at 30 frames, plus 10: the default 12 gives 370 frames, and
            // Finish(2) gives 70.
            Player.Step((int)(eat * 30) + 10);
        }

        static readonly Vector2 Centre = new Vector2(960, 540);

        /// <summary>A quick stroke across the middle of the screen, which the touch control turns into a swipe.</summary>
        static void Swipe(Vector2 direction, int frames = 40)
        {
            // 150 pixels either side of Centre, in five moves. The direction is not normalised, so
            // DownLeft gives a stroke of about 424 pixels along its diagonal instead of 300.
            Player.Drag(Centre - direction * 150, Centre + direction * 150, 5);
            Player.Step(frames);
        }

        /// <summary>
        /// Screen-space directions: y grows upward, so Down is (0, -1).
        /// </summary>
        static readonly Vector2 Down = Vector2.down, Left = Vector2.left, Right = Vector2.right, DownLeft = new Vector2(-1, -1);

        [Fact]
        public void EnteringShowsTheCharacterTheMenuAndTheGuideHand()
        {
            Enter();

            // m_CurRole is private to the scene manager.
            var role = F<TallenorRoleEntity>(Scene, "m_CurRole");
            Assert.Equal("RestaurantAnim_animator", role.Animation.animator.runtimeAnimatorController.name);
            Assert.IsType<RestaurantAnimData>(role.Animation.SceneAnimData);
            var foods = Go("m_foodGrid").GetComponentsInChildren<FoodItemButton>().Select(b => b.name);
            Assert.Equal(new[] { "Oatmeal", "Banana", "Salad", "Pizza", "Chocolate" }, foods);
            // A food counts as locked when its state control reports it unpurchased; the food's
            // name is taken from the control's parent.
            var locked = Go("m_foodGrid").GetComponentsInChildren<GameButtonStateControl>().Where(l => !l.IsPurchased).Select(l => l.transform.parent.name);
            Assert.Equal(new[] { "Banana", "Pizza" }, locked);
            Assert.True(Go("Pizza").transform.Find("lock/RVLock").gameObject.activeSelf);
            Assert.False(Go("Oatmeal").transform.Find("lock/RVLock").gameObject.activeSelf);
            Assert.True(GuideShown);
            // x 0 is the main UI at rest; an open mini-game moves it to 185.
            Assert.Equal(0, MainUI.transform.localPosition.x);
        }

        [Fact]
        public void GlovesAndAccessoriesAreOffWhileEatingAndBackOnLeaving()
        {
            StartGame();
            var dress = Get<TallenorRoleControl>().CurRole.Dress;
            // Both items are added to the role's dress before the scene is entered, so the
            // restaurant finds them worn.
            var gloves = dress.AddDressItem("gloves_001");
            var ring = dress.AddDressItem("accessories_002");

            TallenorMainController.EnterScene(TallenorSceneID.Restaurant);
            Player.Step(5);
            Assert.False(gloves.IsActive);
            Assert.False(ring.IsActive);

            TallenorMainController.EnterScene(TallenorSceneID.Map);
            Player.Step(5);
            Assert.True(gloves.IsActive);
            Assert.True(ring.IsActive);
        }

        [Fact]
        public void AfterTheSceneIsCompleteTheCharacterSkipsTheSecondStandby()
        {
            Enter();
            var animation = F<TallenorRoleEntity>(Scene, "m_CurRole").Animation;
            // The second standby is forced first, so the test can see the completion signal move
            // the animation off it.
            animation.Play(RestaurantGameData.Standby2);
            Player.Step(2);
            Assert.Equal(RestaurantGameData.Standby2, animation.CurrAnimData);

            Get<FinishedStarCompleteSignal>().Dispatch();
            Player.Step(2);

            Assert.NotEqual(RestaurantGameData.Standby2, animation.CurrAnimData);
        }

        [Fact]
        public void ALockedFoodTriesTheVideoAndOpensNothing()
        {
            Enter();
            // With no rewarded video ready, dragging a locked food only logs the attempt.
            TabTale.Plugins.PSDK.PSDKMgr.Instance.Ads.RewardedReady = false;
            var icon = Go("Banana").transform.localPosition;

            Player.Drag(UI("Banana"), UI("trigerTarget"), 8);
            Player.Step(20);

            Assert.Contains(Player.Logs, l => l.Contains("no rewarded video ready"));
            Assert.Null(Object.FindObjectOfType<RestMiniGameBanana>());
            // The icon must be back at its menu position and the guide hand hidden.
            Assert.Equal(icon, Go("Banana").transform.localPosition);
            Assert.False(GuideShown);
        }

        [Fact]
        public void DraggingAFoodToTheTableOpensItsMiniGame()
        {
            Enter();

            var game = Open<RestMiniGameOatmeal>(FoodType.Oatmeal);

            Assert.NotNull(game);
            // The model goes under gameModelRoot, the UI control goes under gameUIRoot, and the
            // control keeps the food type it was opened for.
            Assert.Equal(Go("gameModelRoot").transform, game.transform.parent);
            Assert.Equal(FoodType.Oatmeal, F<FoodType>(Object.FindObjectOfType<MiniGameUIControl>(), "foodtype"));
            Assert.Equal(Go("gameUIRoot").transform, Object.FindObjectOfType<MiniGameUIControl>().transform.parent);
            // Compared to three decimal places; the model's scale parent must be 1.2 on each axis.
            Assert.Equal(185, MainUI.transform.localPosition.x, 3);
            Assert.Equal(Vector3.one * 1.2f, game.scaleParent.transform.localScale);
        }

        [Fact]
        public void GesturesWaitForTheMiniGamesPopInAndStopWhenItCloses()
        {
            Enter();
            Player.Drag(UI("Chocolate"), UI("trigerTarget"), 8);
            // Only 2 frames pass, so the mini-game is still popping in when the first swipe comes.
            Player.Step(2);
            var game = Object.FindObjectOfType<RestMiniGameChocolate>();

            Swipe(Left, 2);
            Assert.False(F<bool>(game, "isPlayAnim"));
            // 15 more frames finish the pop-in, after which the same swipe starts the animation.
            Player.Step(15);
            Swipe(Left, 2);
            Assert.True(F<bool>(game, "isPlayAnim"));

            Player.Click(Go("GameClose"));
            Player.Step(5);
            // Closing switches off the touch priority control, so later gestures reach nothing.
            Assert.False(F<bool>(Object.FindObjectOfType<TallenorTouchPriorityControl>(), "m_Enabled"));
        }

        [Fact]
        public void AFoodReleasedAwayFromTheTableOpensNothing()
        {
            Enter();
            var target = Go("trigerTarget").transform.position;

            // 2 world units from the target is not close enough.
            Player.Drag(UI("Salad"), UICamera.WorldToScreenPoint(target + new Vector3(2.05f, 0, 0)), 8);
            Player.Step(20);

            Assert.Null(Object.FindObjectOfType<RestMiniGameSalad>());
            Assert.Equal(0, MainUI.transform.localPosition.x);
        }

        [Fact]
        public void OatmealTurnsTheBowlTakesToppingsAndIsEaten()
        {
            Enter();
            var game = Open<RestMiniGameOatmeal>(FoodType.Oatmeal);
            var turn = game.foodModel.transform.parent;

            // A horizontal drag over the bowl turns its parent about the y axis; FinishGame stays
            // hidden until a topping is on.
            Player.Drag(new Vector2(600, 500), new Vector2(900, 500), 6);
            Assert.NotEqual(0, turn.localEulerAngles.y);
            Assert.False(Go("Oatmeal_game_UI").transform.Find("FinishGame").gameObject.activeSelf);

            // The drop point is where the model camera sees kitchen_oatmeal_002; item 2 adds
            // exactly one child, Oatmeal_deco_002.
            Drop("Oatmeal_item_2", Seen(game.modelCamera, "kitchen_oatmeal_002"));
            var decoration = Get<RestaurantGameData>().foodAddDecoreate;
            Assert.Equal(1, decoration.transform.childCount);
            Assert.Equal("Oatmeal_deco_002", decoration.transform.GetChild(0).name);

            Finish();
            // One award, star 3 with score 40, also shown on the gold bar; eating clears the
            // decoration root and removes the mini-game.
            Assert.Equal(new[] { (3, 40) }, stars);
            Assert.Equal(40, Object.FindObjectOfType<GoldScoreBarView>().CurScore());
            Assert.Null(Get<RestaurantGameData>().foodAddDecoreate);
            Assert.Null(Object.FindObjectOfType<RestMiniGameOatmeal>());
            Assert.Equal(0, MainUI.transform.localPosition.x);
        }

        [Fact]
        public void ClosingAMiniGameReturnsToTheMenuWithoutAStar()
        {
            Enter();
            Open<RestMiniGameOatmeal>(FoodType.Oatmeal);

            Player.Click(Go("GameClose"));
            Player.Step(20);

            Assert.Null(Object.FindObjectOfType<RestMiniGameOatmeal>());
            Assert.Null(Object.FindObjectOfType<MiniGameUIControl>());
            Assert.Equal(0, MainUI.transform.localPosition.x);
            Assert.Empty(stars);
        }

        [Fact]
        public void TheBackKeyCancelsTheMiniGame()
        {
            Enter();
            Open<RestMiniGameOatmeal>(FoodType.Oatmeal);

            Get<TabTale.IBackButtonService>().PressBackButton();
            Player.Step(20);

            Assert.Null(Object.FindObjectOfType<RestMiniGameOatmeal>());
            Assert.Equal(TallenorSceneID.Restaurant, Get<GameGlobalData>().CurSceneID);
            Assert.Equal(0, MainUI.transform.localPosition.x);
        }

        /// <summary>
        /// GameObject.Find returns only active objects, so this is true only while the named object
        /// is active.
        /// </summary>
        static bool Shown(string name) => Go(name) != null;

        [Fact]
        public void SaladIsCutSweptGratedSaucedToppedAndEaten()
        {
            Enter();
            var game = Open<RestMiniGameSalad>(FoodType.Salad);
            Player.Step(30);
            // Six strokes in this order, each followed by 40 frames, must be swiped before the
            // bowl appears.
            foreach (var d in new[] { Left, Down, DownLeft, Down, Right, Right }) Swipe(d);
            Assert.True(game.BowlModel.activeSelf);

            // The longer 80-frame wait after this left swipe lets the board give way to the
            // cheese.
            Swipe(Left, 80);
            Assert.False(game.BoardModel.activeSelf);
            Assert.True(game.cheeseModel.activeSelf);

            // A slow 35-move stroke of 100 pixels brings up the sauce model.
            Player.Drag(new Vector2(500, 500), new Vector2(400, 500), 35);
            Player.Step(20);
            Assert.True(game.SaladSauceModel.activeSelf);

            // A quick 5-move stroke of 120 pixels, then 40 frames, brings up the topping panel.
            Player.Drag(new Vector2(500, 500), new Vector2(380, 500), 5);
            Player.Step(40);
            Assert.True(Shown("ItemPanel0"));

            var bowl = Seen(game.modelCamera, "bowl_collider");
            Drop("Salad_item_2", UI("GameClose"));   // off the bowl: not on the dish
            // Ten drops on the bowl are needed. For i from 0 to 8 the loop drops item 1 five times
            // and item 3 four times, which is not yet enough; the next drop of item 1 brings up
            // animButton.
            for (int i = 0; i < 9; i++) Drop(i % 2 == 0 ? "Salad_item_1" : "Salad_item_3", bowl);
            Assert.False(Shown("animButton"));
            Drop("Salad_item_1", bowl);
            Assert.True(Shown("animButton"));
            // saladDecorate holds 1 and 3 once each, though the bowl took ten drops.
            Assert.Equal(new[] { 1, 3 }, Get<RestaurantGameData>().saladDecorate);

            Player.Click(Go("FinishGame"));
            Player.Step(3);
            // Three frames after Finish, the dish in foodAnimPanel shows only the first two of
            // these five pieces.
            var dish = Go("foodAnimPanel").transform.GetChild(0);
            var shownItems = new[] { "salad_itme_01", "salad_itme_02", "salad_itme_03", "salad_itme_04", "salad_itme_005" }.Where(n => dish.Find(n).gameObject.activeSelf);
            Assert.Equal(new[] { "salad_itme_01", "salad_itme_02" }, shownItems);
            Player.Step(40);
            // The award comes 40 frames later, by which time the dish is gone from the panel.
            Assert.Equal(new[] { (3, 50) }, stars);
            Assert.Equal(0, Go("foodAnimPanel").transform.childCount);
        }

        [Fact]
        public void ASweepBeforeItsTipShowsLeavesNoHandMovingOnceTheCheeseIsGrated()
        {
            Enter();
            var game = Open<RestMiniGameSalad>(FoodType.Salad);
            Player.Step(30);
            foreach (var d in new[] { Left, Down, DownLeft, Down, Right }) Swipe(d);
            // This sweep waits 36 frames instead of 40, and the left swipe follows before the
            // sweep's tip appears.
            Swipe(Right, 36);
            Swipe(Left, 80);   // before the sweep tip shows; then the cheese tip shows over it
            var hand = F<GameObject>(Object.FindObjectOfType<MiniGameUIControl>(), "tipHand");
            Assert.True(hand.activeSelf);

            // A short 20-pixel drag in 3 moves; on each of the next 60 frames the hand must stay
            // hidden.
            Player.Drag(new Vector2(500, 500), new Vector2(480, 500), 3);
            for (int i = 0; i < 60; i++) { Player.Step(1); Assert.False(hand.activeSelf); }
        }

        [Fact]
        public void HotChocolateIsPouredCreamedAndToppedStepByStep()
        {
            Enter();
            var game = Open<RestMiniGameChocolate>(FoodType.Chocolate);
            var camera = F<Camera>(game, "modelCamera");
            Assert.True(F<GameObject>(game, "otherModel").activeSelf);

            Swipe(Left, 80);
            Assert.True(Shown("ItemPanel0"));
            Drop("Chocolate_item_1", Seen(camera, "hot_chocolate_cup_001"));
            var cream = Go("chocolate_deco_001");
            // The material's _Cutoff is above 0 just after the drop and must reach 0 within 30
            // frames, with the cream's first child then inactive.
            Assert.True(cream.GetComponent<MeshRenderer>().material.GetFloat("_Cutoff") > 0);
            Player.Step(30);
            Assert.Equal(0, cream.GetComponent<MeshRenderer>().material.GetFloat("_Cutoff"));
            Assert.False(cream.transform.GetChild(0).gameObject.activeSelf);
            // The second panel follows, with only a back button.
            Assert.True(Shown("ItemPanel1"));
            Assert.True(Shown("FrontStep"));
            Assert.False(Shown("NextStep"));

            // The panels switch within each click, with no frames stepped: FrontStep returns to
            // the first panel and shows NextStep, and NextStep goes back to the second.
            Player.Click(Go("FrontStep"));
            Assert.True(Shown("ItemPanel0"));
            Assert.True(Shown("NextStep"));
            Assert.False(Shown("FrontStep"));
            Player.Click(Go("NextStep"));
            Assert.True(Shown("ItemPanel1"));
            Assert.False(Shown("FinishGame"));

            // Item 5 on the cup; the decorations stay in drop order, 001 then 005.
            Drop("Chocolate_item_5", Seen(camera, "hot_chocolate_cup_001"));
            Assert.Equal(new[] { "chocolate_deco_001", "chocolate_deco_005" },
                Enumerable.Range(0, 2).Select(i => Get<RestaurantGameData>().foodAddDecoreate.transform.GetChild(i).name));

            // Two seconds of eating gives 70 frames; the drink also counts once in
            // DrinkChocolateNum.
            Finish(2);
            Assert.Equal(new[] { (3, 40) }, stars);
            Assert.Equal(1, Get<GameCenterRecordModel>().DrinkChocolateNum);
        }

        /// <summary>The food is locked by a rewarded video: the one the ads stand-in has ready opens it.</summary>
        void UnlockByVideo(FoodType food)
        {
            // With a video ready, this drag unlocks the food; the caller then drags again with
            // Open to start the mini-game.
            Player.Drag(UI(food.ToString()), UI("trigerTarget"), 8);
            Player.Step(10);
            Assert.True(Go(food.ToString()).GetComponentInChildren<GameButtonStateControl>().IsPurchased);
        }

        [Fact]
        public void PizzaIsSmearedGratedToppedBakedAndCut()
        {
            Enter();
            UnlockByVideo(FoodType.Pizza);
            var game = Open<RestMiniGamePizza>(FoodType.Pizza);
            var camera = F<Camera>(game, "modelCamera");
            var pasta = Go("pizza_base").transform;
            // The base's main texture is read directly, so the strokes show up as a changed pixel
            // at (32, 32).
            var canvas = (Texture2D)pasta.GetComponent<MeshRenderer>().material.mainTexture;
            var before = canvas.GetPixel(32, 32);
            // Maps u and v onto the base's local x and z as 200 times the value minus 100, at
            // height 0.5: u 0.2 gives -60, u 0.8 gives 60, and u -0.2 gives -140.
            Vector2 At(float u, float v) => camera.WorldToScreenPoint(pasta.TransformPoint(new Vector3(u * 200 - 100, 0.5f, v * 200 - 100)));

            // The player's strokes (README): along the rows of the 4 x 4 grid (0.2 to 0.8), ten moves each; the
            // first move of a stroke only starts the drag.
            foreach (var v in new[] { 0.2f, 0.4f, 0.6f }) Player.Drag(At(-0.2f, v), At(0.8f, v), 10);
            // Three rows change the pixel but leave the step at Smear; the fourth row, at v 0.8,
            // moves it to Cheese.
            Assert.NotEqual(before, canvas.GetPixel(32, 32));
            Assert.Equal(CookPizzaStep.Smear, F<CookPizzaStep>(game, "curStep"));
            Player.Drag(At(-0.2f, 0.8f), At(0.8f, 0.8f), 10);
            Assert.Equal(CookPizzaStep.Cheese, F<CookPizzaStep>(game, "curStep"));

            Player.Step(35);
            // 35 frames of waiting, a 35-move stroke of 100 pixels, and 35 more frames bring up
            // the topping panel.
            Player.Drag(new Vector2(500, 500), new Vector2(400, 500), 35);
            Player.Step(35);
            Assert.True(Shown("ItemPanel0"));

            // Item 1 lands at u = v = 0.4, local (-20, 0.5, -20); NextStep then starts baking.
            Drop("Pizza_item_1", At(0.4f, 0.4f));
            Player.Click(Go("NextStep"));
            Assert.Equal(CookPizzaStep.Bake, F<CookPizzaStep>(game, "curStep"));
            // 200 frames of baking lead to the cut step, and three downward swipes finish it.
            Player.Step(200);
            Assert.Equal(CookPizzaStep.Cut, F<CookPizzaStep>(game, "curStep"));
            for (int i = 0; i < 3; i++) Swipe(Down);
            Player.Step(60);
            Assert.Equal(new[] { (5, 65) }, stars);
        }

        [Fact]
        public void BananaIsPeeledOrSlicedAndEaten()
        {
            Enter();
            UnlockByVideo(FoodType.Banana);
            Open<RestMiniGameBanana>(FoodType.Banana);

            // Up to ten downward swipes, stopping as soon as a star is recorded, so the test does
            // not rest on an exact swipe count.
            for (int i = 0; i < 10 && stars.Count == 0; i++) Swipe(Down, 60);
            Player.Step(60);

            Assert.Equal(new[] { (5, 60) }, stars);
            Assert.Null(Object.FindObjectOfType<RestMiniGameBanana>());
        }
    }
}
