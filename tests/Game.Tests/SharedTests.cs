/*
 * One test drives the shared gesture layer through simulated pointer input: drags become drag
 * signals, and a long enough drag also becomes a swipe in its direction, while a short press and
 * release reaches a tap handler registered through the touch priority control. Clicks on UI
 * objects are kept from the tap handler, and EnableFingerGestureSignal switches swipes off and
 * back on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
    /// <summary>The parts that several scenes share: the gestures.</summary>
    public class SharedTests : GameTest
    {
        [Fact]
        public void DragPastTheThresholdSwipesInItsDirectionWhileGesturesAreOn()
        {
            StartGame();
            var swipes = new List<FingerGestures.SwipeDirection>();
            var drags = new List<ContinuousGesturePhase>();
            Get<SwipeGestureSignal>().AddListener(g => swipes.Add(g.Direction));
            Get<DragGestureSignal>().AddListener(g => drags.Add(g.Phase));
            var taps = 0;
            // A tap handler registered through the touch priority control, which decides whether a
            // touch reaches it.
            Get<TallenorTouchPriorityControl>().EnableGesture<TapGesture>(TallenorGestureType.Tap, g => taps++);

            // A 300 pixel move to the left with a 20 pixel rise gives one Left swipe; the drag
            // signals open with Started and close with Ended.
            Player.Drag(new Vector2(-500, -500), new Vector2(-800, -480), 5);
            Assert.Equal(new[] { FingerGestures.SwipeDirection.Left }, swipes);
            Assert.Equal(ContinuousGesturePhase.Started, drags[0]);
            Assert.Equal(ContinuousGesturePhase.Ended, drags[drags.Count - 1]);

            // Thirty pixels down is below the swipe threshold.
            Player.Drag(new Vector2(-500, -500), new Vector2(-500, -530), 5);
            Assert.Single(swipes); // too short for a swipe
            Player.PointerDown(new Vector2(-500, -500));
            Player.PointerUp(new Vector2(-500, -500));
            Assert.Equal(1, taps);
            // A click on a GameObject is taken by the UI and does not reach the tap handler.
            Player.Click(new GameObject("button")); // the UI comes first
            Assert.Equal(1, taps);

            // With gestures off, a 300 pixel drag up gives no swipe; once they are on again the
            // same drag swipes Up.
            Get<EnableFingerGestureSignal>().Dispatch(false);
            Player.Drag(new Vector2(-500, -500), new Vector2(-500, -200), 5);
            Assert.Single(swipes);
            Get<EnableFingerGestureSignal>().Dispatch(true);
            Player.Drag(new Vector2(-500, -500), new Vector2(-500, -200), 5);
            Assert.Equal(FingerGestures.SwipeDirection.Up, swipes[1]);
        }
    }
}
