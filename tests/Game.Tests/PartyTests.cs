/*
 * Tests the party dance. It covers the countdown after the contacts popup closes, how a
 * double-target prompt scores by its ring's scale when tapped, how prompts are removed, the star
 * and favour change at the end, pausing, and the dance video popup. The constructor clears two
 * static values that outlive a test. StartDance opens the contacts from the party, subscribes to
 * the dance signals so each appends a short text to signals, closes the contacts and waits out the
 * countdown. Tap stops the ring's tween and fixes its scale before clicking, so the score depends
 * only on the scale chosen.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TabTale;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using ZenmeNia;
using static Game.Tests.ContactTests;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>The party (issue 11): the dance after the contacts, its double-tap prompts, its end, pause, the video popup.</summary>
    public class PartyTests : GameTest
    {
        /// <summary>
        /// Three seconds at 30 frames a second, the same rate the video test's 00:07 check relies
        /// on.
        /// </summary>
        const int Countdown = 3 * 30;

        public PartyTests()
        {
            // The affection service and the pause popup's flag live as long as the app; each test is a new app.
            typeof(GameContactData).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(PausePopup).GetField("HaveOpen", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        }

        PartySceneManager party;
        DanceData dance;
        /// <summary>
        /// Texts added by the signal listeners in firing order. One perfect tap, for example, adds
        /// perfect, then click 50, then score 50.
        /// </summary>
        readonly List<string> signals = new List<string>();

        /// <summary>The party bought, the contacts closed with ClosePop, the countdown run: the dance is on.</summary>
        void StartDance()
        {
            StartGame();
            OpenFromParty();
            party = Object.FindObjectOfType<PartySceneManager>();
            dance = Get<DanceData>();
            dance.danceStartGameSignal.AddListener(() => signals.Add("start"));
            dance.danceClickButtonSignal.AddListener((score, pos) => signals.Add("click " + score));
            dance.danceSendScoreSignal.AddListener(score => signals.Add("score " + score));
            dance.danceClickPerfectSignal.AddListener(() => signals.Add("perfect"));
            dance.danceMissSignal.AddListener(() => signals.Add("miss"));
            Player.Click(GameObject.Find("ClosePop"));
            // Five frames past the countdown, so the start signal has fired and the first prompt
            // exists.
            Player.Step(Countdown + 5);
        }

        static DanceSceneDoubleButton[] Prompts() => Object.FindObjectsOfType<DanceSceneDoubleButton>();
        /// <summary>
        /// The ring is the child named Image - Button - BG under the target's private mDanceButton1
        /// or mDanceButton2 object.
        /// </summary>
        static Transform Ring(DanceSceneDoubleButton prompt, int target) => F<GameObject>(prompt, "mDanceButton" + target).transform.Find("Image - Button - BG");

        /// <summary>Holds the target's ring at a scale and taps the target.</summary>
        static void Tap(DanceSceneDoubleButton prompt, int target, float ring)
        {
            // Cancelling the ring's tween first stops it from changing the scale set on the next
            // line before the click reads it.
            LeanTween.cancel(Ring(prompt, target).gameObject);
            Ring(prompt, target).localScale = Vector3.one * ring;
            Player.Click(target == 1 ? prompt.mButton1Obj : prompt.mButton2Obj);
        }

        [Fact]
        public void ClosingTheContactsCountsDownThenTheDanceStarts()
        {
            StartGame();
            OpenFromParty();
            var party = Object.FindObjectOfType<PartySceneManager>();
            var started = 0;
            Get<DanceData>().danceStartGameSignal.AddListener(() => started++);
            Player.Click(GameObject.Find("ClosePop"));
            Player.Step(5);
            // Five frames into the countdown it shows 3, the start signal has not fired, and no
            // prompt exists.
            Assert.Equal("3", party.countDown.GetComponentInChildren<Text>().text);
            Assert.Equal(0, started);
            Assert.Empty(Prompts());

            Player.Step(Countdown);

            Assert.Equal(1, started);
            Assert.True(Get<DanceData>().isCanCreateGymBtn);
            Assert.False(party.countDown.activeSelf);
            var girl = Get<TallenorRoleControl>().CurRole;
            Assert.Equal("Dance", girl.Animation.CurrAnimData.AnimName);
            // The party's only other role entity is the boy, and Single throws if there is not
            // exactly one.
            var boy = party.GetComponentsInChildren<TallenorRoleEntity>().Single(r => r != girl);
            Assert.Equal("Boy", boy.name);   // the boy the contacts have chosen
            Assert.Equal("Dance", boy.Animation.CurrAnimData.AnimName);
            Assert.Single(Prompts());
        }

        [Theory]
        [InlineData(1.1f, 40, "Good")]     // too early
        [InlineData(0.8f, 45, "Cool")]
        [InlineData(0.5f, 50, "Perfect")]
        [InlineData(0.25f, 45, "Cool")]
        [InlineData(0.1f, 40, "Good")]
        [InlineData(-0.1f, 0, "Miss")]     // too late
        public void ATapScoresByTheRingsScale(float ring, int score, string label)
        {
            // The score peaks at 50 for a ring scale of 0.5. It falls to 45 at 0.8 and 0.25, and
            // to 40 at 1.1 and 0.1. A negative scale is a miss scoring 0.
            StartDance();
            var prompt = Assert.Single(Prompts());
            signals.Clear();

            Tap(prompt, 1, ring);
            Player.Step(2);

            // Only a perfect tap adds the perfect signal, and it comes before the click and score
            // signals.
            Assert.Equal((score == 50 ? new[] { "perfect" } : new string[0]).Concat(new[] { "click " + score, "score " + score }), signals);
            Assert.Equal(score, party.GetComponent<DanceGameControl>().Score);
            var shown = F<GameObject>(prompt, "mDanceButton1").transform.Find(label).gameObject;
            Assert.True(shown.activeSelf);
            Assert.True(shown.GetComponent<Animation>().IsPlaying("Dance_UI_Cool_Effect"));
            // Once scored, the target's image is off while its label plays the effect animation.
            Assert.False(prompt.mButton1Obj.GetComponent<Image>().enabled);
        }

        [Fact]
        public void APromptWithBothTargetsTappedRemovesItself()
        {
            StartDance();
            var prompt = Assert.Single(Prompts());
            Tap(prompt, 1, 0.5f);
            // A perfect 50 on one target and a 45 on the other make the 95 checked below.
            Tap(prompt, 2, 0.8f);
            Player.Step(20);
            // Twenty frames in, the labels are still showing, so the prompt is still there.
            Assert.Contains(prompt, Prompts());

            Player.Step(20);   // each label shows for a second

            Assert.DoesNotContain(prompt, Prompts());
            Assert.Equal(95, party.GetComponent<DanceGameControl>().Score);
        }

        [Theory]
        [InlineData(false)]   // the other target is missed: one zero and one miss, for it alone
        [InlineData(true)]    // the other is tapped late and still shows its label when the show ends
        public void ATargetScoredBeforeTheShowEndsIsNotMissedAgain(bool other)
        {
            StartDance();
            var prompt = Assert.Single(Prompts());
            signals.Clear();
            // Target 1 scores a perfect, then 40 frames let its label finish. Without the second
            // tap, the end of the show adds score 0 and miss for target 2 only. Target 1 is not
            // missed again.
            Tap(prompt, 1, 0.5f);
            Player.Step(40);   // its label's second is over
            if (other) Tap(prompt, 2, 0.5f);
            Player.Step(30);   // the show ends

            var hit = new[] { "perfect", "click 50", "score 50" };
            Assert.Equal(other ? hit.Concat(hit) : hit.Concat(new[] { "score 0", "miss" }), signals);
        }

        [Theory]
        [InlineData(true, 70 + 18 - 2)]    // a won dance, less Evan's drop after a dance
        [InlineData(false, 70 + 4 - 2)]    // every target missed
        public void TheEndOfTheDanceGivesTheStarAndTheChosenBoysFavour(bool tap, int hearts)
        {
            StartDance();
            // The chosen boy is Evan, liked enough to dance; his favour drops by 2 after a dance.
            GameContactData.Instance.GetRoleData(ContactRoleName.Evan).relationship = 70;
            // The current contact decides which boy's favour the dance changes.
            GameContactData.Instance.recordModel.curRole = ContactRoleName.Evan;
            var control = party.GetComponent<DanceGameControl>();
            var seen = new Dictionary<DanceSceneDoubleButton, int>();
            // Runs 75 frames per beat plus 30. seen stores the frame each prompt first appears, so
            // each prompt is tapped perfectly on both targets exactly once, three frames later.
            for (int frame = 0; frame < control.beatCount * 75 + 30; frame++)
            {
                foreach (var prompt in Prompts())
                {
                    if (!seen.ContainsKey(prompt)) seen[prompt] = frame;
                    else if (tap && frame == seen[prompt] + 3)
                    {
                        Tap(prompt, 1, 0.5f);
                        Tap(prompt, 2, 0.5f);
                    }
                }
                Player.Step(1);
            }

            // Each beat spawns exactly one prompt, so seen has beatCount entries.
            Assert.Equal(control.beatCount, seen.Count);
            Assert.False(dance.isCanCreateGymBtn);
            // Two perfect 50s per beat give beatCount times 100 when tapping, and 0 when nothing
            // is tapped.
            Assert.Equal(tap ? control.beatCount * 100 : 0, control.Score);
            Assert.Equal(hearts, GameContactData.Instance.GetRoleData(ContactRoleName.Evan).relationship);
            // The Party finish star and the next button appear only after a won dance.
            Assert.Equal(tap, Get<ProgressData>().SceneFinishStar.Contains(TallenorSceneID.Party));
            Assert.Equal(tap, party.nextButton.activeSelf);
            Player.Step(60);
            // Sixty more frames clear the last prompts.
            Assert.Empty(Prompts());
        }

        [Fact]
        public void PauseFreezesTheDanceAndItsMusicUntilItCloses()
        {
            StartDance();
            Player.Step(3);
            Player.Click(GameObject.Find("PauseButton"));
            Player.Step(10);
            Assert.Single(Object.FindObjectsOfType<PausePopup>());
            // The pause popup sets the time scale to 0, so 100 frames later no prompt has been
            // added or removed.
            Assert.Equal(0f, Time.timeScale);
            // The background music source is a private static field of the audio class.
            var music = (AudioSource)typeof(TallenorAudio).GetField("s_BgSource", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Assert.False(music.isPlaying);
            var prompts = Prompts().Length;
            Player.Step(100);
            Assert.Equal(prompts, Prompts().Length);

            // Back closes the pause, setting the time scale back to 1 and resuming the music.
            Get<IBackButtonService>().PressBackButton();
            Player.Step(20);

            Assert.Empty(Object.FindObjectsOfType<PausePopup>());
            Assert.Equal(1f, Time.timeScale);
            Assert.True(music.isPlaying);
            Player.ApplicationPause(true);   // the app going to the background pauses too
            Player.Step(10);
            Assert.Single(Object.FindObjectsOfType<PausePopup>());
        }

        [Fact]
        public void TheDanceVideoPlaysFifteenSecondsAndAVoteAfterItClosesThePopup()
        {
            StartGame();
            // The video popup is opened directly by its resource path, without playing a dance.
            var popup = TallenorMainController.ShowPopup("jump_video/jump_video_popup", IModalMaskType.NonMasked);
            var time = F<Text>(popup, "m_VideoTime");
            // Seven seconds at 30 frames each, plus 5 frames, makes the clock show 00:07.
            Player.Step(7 * 30 + 5);
            Assert.Equal("00:07", time.text);
            Player.Click(GameObject.Find("DanceVote02"));   // during playback: shown, but the popup stays
            Player.Step(5);
            var votes = F<GameObject[]>(popup, "m_Vote");
            // After the second vote, the first two vote objects are active and the third is not.
            Assert.Equal(new[] { true, true, false }, votes.Select(v => v.activeSelf));
            // Nine more seconds pass the fifteen-second length. The clock stops at 00:15, the tip
            // shows, and the popup is still open.
            Player.Step(9 * 30);
            Assert.Equal("00:15", time.text);
            Assert.True(F<GameObject>(popup, "m_Tip").activeSelf);
            Assert.False(popup.IsClosed);

            Player.Click(GameObject.Find("DanceVote01"));
            // A vote after playback closes the popup, but not within 20 frames. By 45 frames it is
            // closed.
            Player.Step(20);
            Assert.False(popup.IsClosed);
            Player.Step(25);
            Assert.True(popup.IsClosed);
        }
    }
}
