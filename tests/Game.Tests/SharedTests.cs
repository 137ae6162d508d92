using System.Collections.Generic;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
    /// <summary>The parts that several scenes share: the item lock, the painter, the gestures.</summary>
    public class SharedTests : GameTest
    {
        static GameButtonStateControl Lock(TallenorLockType type, string id)
        {
            var control = new GameObject("lock_" + id).AddComponent<GameButtonStateControl>();
            control.InitState(new TallenorLockableItemData { itemId = id, storeProductId = TallenorStoreID.AllItems, lockType = type, flurryKey = id }, new TempStateModel());
            return control;
        }

        [Fact]
        public void LockHoldsUntilAWatchedVideoOrAPurchase()
        {
            StartGame();
            Assert.True(Lock(TallenorLockType.Non, "free").IsPurchased);

            PSDKMgr.Instance.Ads.RewardedReady = false;
            var rv = Lock(TallenorLockType.RV, "rv");
            int released = 0;
            rv.OnReleased = () => released++;
            rv.Work();
            Assert.False(rv.IsPurchased);
            Assert.Equal(0, released);

            PSDKMgr.Instance.Ads.RewardedReady = true;
            rv.Work();
            Assert.Equal(1, released);
            Assert.True(rv.IsPurchased);
            // The release lasts for the session, also for a new button of that item.
            Assert.True(Lock(TallenorLockType.RV, "rv").IsPurchased);
            Get<GameGlobalData>().ClearRvRelease();
            Assert.False(Lock(TallenorLockType.RV, "rv").IsPurchased);

            var iap = Lock(TallenorLockType.IAP, "iap");
            Assert.False(TallenorMainController.isPopupShowing);
            iap.Work();
            Player.Step(5);
            Assert.True(TallenorMainController.isPopupShowing);
            Assert.False(iap.IsPurchased);
            PSDKMgr.Instance.Billing.MarkPurchased(TallenorStoreControl.GetProductID(TallenorStoreID.AllItems));
            Assert.True(iap.IsPurchased);
        }

        [Fact]
        public void BrushStrokePaintsThePixelsUnderTheUVsAndErases()
        {
            var material = new Material();
            var kit = new TallenorMakeupPaintKit(material, "_MainTex", 100, 100, Color.clear);
            var red = new Texture2D(2, 2);
            red.SetPixels(new[] { Color.red, Color.red, Color.red, Color.red });
            kit.CurrentBrush = new TallenorMakeupBrush(Texture2D.whiteTexture, new Vector2(10, 10), Color.white);
            kit.CurrentBrush.PointMaxSpacing = new Vector2(5, 5);
            kit.CurrentPattern = new TallenorMakeupPattern(red, TallenorMakeupPattern.FillMode.CanvasArea);

            kit.Paint(new Vector2(0.2f, 0.5f));
            kit.Paint(new Vector2(0.8f, 0.5f));
            kit.PaintEnd();

            var canvas = (Texture2D)material.GetTexture("_MainTex");
            Assert.Equal(Color.red, canvas.GetPixel(20, 50));
            Assert.Equal(Color.red, canvas.GetPixel(50, 50)); // between the two points of the stroke
            Assert.Equal(Color.clear, canvas.GetPixel(50, 80));

            kit.IsEraseMode = true;
            kit.Paint(new Vector2(0.5f, 0.5f));
            Assert.Equal(0f, canvas.GetPixel(50, 50).a);
            Assert.Equal(1f, canvas.GetPixel(20, 50).a);

            kit.CleanTexture();
            Assert.Null(material.GetTexture("_MainTex"));
        }

        [Fact]
        public void DragPastTheThresholdSwipesInItsDirectionWhileGesturesAreOn()
        {
            StartGame();
            var swipes = new List<FingerGestures.SwipeDirection>();
            var drags = new List<ContinuousGesturePhase>();
            Get<SwipeGestureSignal>().AddListener(g => swipes.Add(g.Direction));
            Get<DragGestureSignal>().AddListener(g => drags.Add(g.Phase));
            var taps = 0;
            Get<TallenorTouchPriorityControl>().EnableGesture<TapGesture>(TallenorGestureType.Tap, g => taps++);

            Player.Drag(new Vector2(-500, -500), new Vector2(-800, -480), 5);
            Assert.Equal(new[] { FingerGestures.SwipeDirection.Left }, swipes);
            Assert.Equal(ContinuousGesturePhase.Started, drags[0]);
            Assert.Equal(ContinuousGesturePhase.Ended, drags[drags.Count - 1]);

            Player.Drag(new Vector2(-500, -500), new Vector2(-500, -530), 5);
            Assert.Single(swipes); // too short for a swipe
            Player.PointerDown(new Vector2(-500, -500));
            Player.PointerUp(new Vector2(-500, -500));
            Assert.Equal(1, taps);
            Player.Click(new GameObject("button")); // the UI comes first
            Assert.Equal(1, taps);

            Get<EnableFingerGestureSignal>().Dispatch(false);
            Player.Drag(new Vector2(-500, -500), new Vector2(-500, -200), 5);
            Assert.Single(swipes);
            Get<EnableFingerGestureSignal>().Dispatch(true);
            Player.Drag(new Vector2(-500, -500), new Vector2(-500, -200), 5);
            Assert.Equal(FingerGestures.SwipeDirection.Up, swipes[1]);
        }
    }
}
