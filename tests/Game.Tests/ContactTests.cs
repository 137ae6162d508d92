/*
 * Tests the party's contacts popup. Entering the party shows a lock popup; marking "Party" bought
 * and pressing back closes it, and after some frames a GameContactPopupOLD exists. The tests then
 * swipe to a boy, click named buttons, step frames and read private fields through F. Others call
 * GameContactData directly to check hearts, gifts, chat replies, fading and unlocks. Hearts are
 * read from the live recordModel, from the role cards' texts, or from a new
 * GameContactRecordStateModel to check what was saved. The constructor clears GameContactData's
 * private static instance so each test starts from the defaults.
 */
using System;
using System.Linq;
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
    /// <summary>The phone contacts (issue 10): the party's popup, calls, gifts, chat and the affection rules.</summary>
    public class ContactTests : GameTest
    {
        /// <summary>
        /// xUnit builds a new test class instance for each test, so this clearing runs before every
        /// test.
        /// </summary>
        public ContactTests()
        {
            // The affection service lives as long as the app; each test is a new app.
            typeof(GameContactData).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>
        /// F is internal so other test classes can share it. It walks up the base types because
        /// GetField does not return a base class's private fields for a derived type. It throws
        /// MissingFieldException when no type declares the field.
        /// </summary>
        internal static T F<T>(object o, string field)
        {
            for (var t = o.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (f != null) return (T)f.GetValue(o);
            }
            throw new MissingFieldException(field);
        }

        /// <summary>The party bought behind its lock: the contacts popup opens, shows its intro and its list.</summary>
        internal static GameContactPopupOLD OpenFromParty(int frames = 220)
        {
            // The asserts confirm the lock popup is up and the contacts popup absent before the
            // purchase, so the popup that appears afterwards comes from buying. The default of 220
            // frames lets the intro finish; a caller passing 60 can inspect the intro midway.
            TallenorMainController.EnterScene(TallenorSceneID.Party);
            Player.Step(5);
            Assert.NotNull(Object.FindObjectOfType<TallenorStorePopup>());
            Assert.Null(Object.FindObjectOfType<GameContactPopupOLD>());
            PSDKMgr.Instance.Billing.MarkPurchased("Party");
            TallenorRoot.GetInstance<IBackButtonService>().PressBackButton(); // the lock popup closes
            Player.Step(frames);
            return Object.FindObjectOfType<GameContactPopupOLD>();
        }

        static ContactRoleData Role(ContactRoleName name) => GameContactData.Instance.GetRoleData(name);
        /// <summary>Swipes left across the boys' list until the boy at index is in the middle.</summary>
        static void Choose(GameContactPopupOLD popup, int index)
        {
            // Each swipe drags 300 pixels, from right of centre to left, in five steps, then waits
            // 30 frames. The loop makes index swipes, so for example index 1 makes one swipe and
            // index 0 makes none.
            var centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
            for (int i = 0; i < index; i++)
            {
                Player.Drag(centre + Vector2.right * 150, centre + Vector2.left * 150, 5);
                Player.Step(30);
            }
        }
        static GameObject Find(string name) => GameObject.Find(name);
        /// <summary>
        /// Passing true also returns the Text components on inactive children.
        /// </summary>
        static Text[] Texts(Component c) => c.GetComponentsInChildren<Text>(true);

        [Fact]
        public void PartyOpensTheListOfTenBoysAfterTheIntro()
        {
            StartGame();
            // Victor is locked before the popup opens, so his card, the tenth, shows the locked
            // state.
            GameContactData.Instance.GetRoleData(ContactRoleName.Victor).isNewUnLock = ContactNewUnlockType.Locked;
            var popup = OpenFromParty(60);
            // Sixty frames in, the intro's dialog sits at x -232 with its talk bubble at full
            // scale. After 160 more frames it has moved out to -1300 and the list of cards is
            // shown.
            Assert.Equal(-232, popup.DialogGameObject.transform.localPosition.x, 1);
            Assert.Equal(Vector3.one, popup.DialogGameObject.transform.Find("talk").localScale);

            Player.Step(160);
            var cards = Object.FindObjectsOfType<GameContactRoleItem>();
            Assert.Equal(10, cards.Length);
            var boy = cards[0];
            Assert.Equal("Boy, 21", F<Text>(boy, "m_RoleNameAgeText").text);
            Assert.Equal("txt_contact_skill_reading, txt_contact_skill_cooking", F<Text>(boy, "m_RoleHobbyText").text);
            Assert.Equal("80/100", F<Text>(F<GameContactRoleHeartCtrl>(boy, "m_RoleHeartCtrl"), "m_HeartProcressText").text);
            // The heart tip sits at 0.65 of the bar's 290 width, measured from the bar's left edge
            // at -145: 290 * 0.65 - 145 = 43.5.
            Assert.Equal(290 * 0.65f - 145, F<GameObject>(boy, "m_HeartTip").transform.localPosition.x, 2);
            Assert.Equal("contact_boy_001", F<Image>(boy, "m_AvatarImage").sprite.name);
            var stars = boy.GetComponentsInChildren<GameContactRoleSkillItemCtrl>(true);
            Assert.True(F<GameObject>(stars[0], "m_Half").activeSelf);   // skill 1 of 10
            Assert.False(F<GameObject>(stars[1], "m_Half").activeSelf);
            var victor = cards[9];
            Assert.True(F<GameObject>(victor, "m_LockedGameObject").activeSelf);
            Assert.False(F<GameObject>(victor, "m_Profile").activeSelf);
            // There are ten page marks. The first, current one is opaque and the second is at 0.4
            // alpha.
            var marks = Object.FindObjectsOfType<RoudMarkAlphaCtrl>();
            Assert.Equal(10, marks.Length);
            Assert.Equal(1f, F<Image>(marks[0], "m_Image").color.a);
            Assert.Equal(0.4f, F<Image>(marks[1], "m_Image").color.a, 3);
            Assert.Equal(Vector3.zero, popup.transform.Find("m_ScaleParent").localPosition);
            Assert.Equal(-1300, popup.DialogGameObject.transform.localPosition.x, 1);
        }

        [Fact]
        public void ALockedBoysCardShowsHowHeIsUnlocked()
        {
            StartGame();
            Role(ContactRoleName.Victor).isNewUnLock = ContactNewUnlockType.Locked;
            OpenFromParty();
            var victor = Object.FindObjectsOfType<GameContactRoleItem>()[9];
            Assert.Equal("txt_contact_unlock", F<Text>(victor, "m_LockText").text);
        }

        [Theory]
        [InlineData(0, true, "_boy_success")]   // Boy: 80 >= 65
        [InlineData(1, false, "_boy_fail")]     // Evan: 50 < 65; the lines time out after 7 s
        public void CallingABoySavesHimAsTheChoiceAndHisAnswerFollowsTheRelationship(int index, bool tap, string answer)
        {
            StartGame();
            var popup = OpenFromParty();
            Choose(popup, index);
            Player.Click(Find("CallButton"));
            Player.Step(45);
            var call = F<GameContactCallCtrl>(popup, "m_CallCtrl");
            // Calling opens the call view with the girl's picture at x -420, and her line comes
            // first.
            Assert.True(call.m_Root.activeSelf);
            Assert.Equal(-420, F<RawImage>(call, "m_GirlRawImage").transform.localPosition.x, 1);
            var girl = F<GameContactCallTalkCtrl>(call, "m_GirlTalkCtrl");
            var boy = F<GameContactCallTalkCtrl>(call, "m_BoyTalkCtrl");
            Assert.EndsWith("_girl", F<Text>(girl, "m_TalkContentText").text);

            // The lines move on either by tapping CallMask or, untapped, by waiting 7 * 30 = 210
            // frames.
            if (tap) Player.Click(Find("CallMask")); else Player.Step(7 * 30);
            Player.Step(10);
            // The boy's answer follows the relationship, as the cases give it, and the girl's line
            // is emptied.
            Assert.EndsWith(answer, F<Text>(boy, "m_TalkContentText").text);
            Assert.Equal("", F<Text>(girl, "m_TalkContentText").text);
            if (tap) Player.Click(Find("CallMask")); else Player.Step(7 * 30);
            Player.Step(40);

            // curRole is read through a new GameContactRecordStateModel, so the assert checks the
            // saved record rather than the live one.
            var name = GameContactData.Instance.recordModel.RoleList[index].name;
            Assert.Equal(name, new GameContactRecordStateModel().curRole);   // saved
            Assert.False(call.m_Root.activeSelf);
            // An image named FlyHeart_ plus the boy's name is left in the popup, and the role list
            // is shown again.
            Assert.Contains(popup.GetComponentsInChildren<Image>(), i => i.name == "FlyHeart_" + name);
            Assert.True(F<GameObject>(popup, "m_RoleRoot").activeSelf);
        }

        [Fact]
        public void ClosePopStartsTheDanceCountdown()
        {
            StartGame();
            var popup = OpenFromParty();
            var party = Object.FindObjectOfType<PartySceneManager>();
            // ClosePop closes only the popup. The party's countdown starts and the Party scene
            // stays active.
            Assert.False(party.countDown.activeSelf);

            Player.Click(Find("ClosePop"));
            Player.Step(15);

            Assert.True(party.countDown.activeSelf);
            Assert.Null(Object.FindObjectOfType<GameContactPopupOLD>());
            Assert.Equal("Party", SceneManager.GetActiveScene().name);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void BackOrTheCloseButtonGoesToTheMap(bool back)
        {
            StartGame();
            OpenFromParty();
            // Both the back key and the Close button leave the Party scene for Map, and no
            // PartySceneManager remains.
            if (back) Get<IBackButtonService>().PressBackButton(); else Player.Click(Find("Close"));
            Player.Step(20);

            Assert.Equal("Map", SceneManager.GetActiveScene().name);
            Assert.Null(Object.FindObjectOfType<PartySceneManager>());
        }

        static GameContactGiftItem Gift(ContactGiftName name)
            => Object.FindObjectsOfType<GameContactGiftItem>().First(g => F<ContactGiftData>(g, "mGiftData").giftName == name);

        static GameObject Btn(GameContactGiftItem gift, string field) => F<TallenorUINormalButton>(gift, field).gameObject;

        static void OpenGifts(GameContactPopupOLD popup, int index)
        {
            Choose(popup, index);
            Player.Click(Find("GiftButton"));
            Player.Step(15);
        }

        [Theory]
        [InlineData(0, 80 + 10 + 3)]   // Boy likes cooking: the chocolate's hobby bonus
        [InlineData(1, 50 + 10)]       // Evan does not
        public void SendingAGiftAddsHeartsAndLocksTheGiftForItsTime(int index, int hearts)
        {
            StartGame();
            var popup = OpenFromParty();
            OpenGifts(popup, index);
            // The gift list opens with five grids.
            Assert.Equal(5, Object.FindObjectsOfType<GameContactGiftItemGrid>().Length);
            var chocolate = Gift(ContactGiftName.Chocklate);
            Assert.True(Btn(chocolate, "m_SendBtn").activeSelf);

            Player.Click(Btn(chocolate, "m_SendBtn"));
            // After 200 frames the hearts have risen by the case's amount and the gift count is 1.
            // A new gift message is flagged, the gift list has closed and the sent tip shows. The
            // card's heart text matches the new total.
            Player.Step(200);

            var role = GameContactData.Instance.recordModel.RoleList[index];
            Assert.Equal(hearts, role.relationship);
            Assert.Equal(1, role.getGiftNumber);
            Assert.True(role.hadNewGiftMsg);
            Assert.False(F<GameObject>(popup, "m_GiftRoot").activeSelf);
            Assert.True(F<GameObject>(popup, "m_SendGiftMsgTipObject").activeSelf);
            Assert.Equal(hearts + "/100", F<Text>(F<GameContactRoleHeartCtrl>(Object.FindObjectsOfType<GameContactRoleItem>()[index], "m_RoleHeartCtrl"), "m_HeartProcressText").text);

            Player.Click(Find("GiftButton"));
            Player.Step(15);
            // Reopened, the sent gift has swapped its send button for a time button that counts
            // down.
            Assert.False(Btn(chocolate, "m_SendBtn").activeSelf);
            Assert.True(Btn(chocolate, "m_TimeBtn").activeSelf);
            Assert.StartsWith("0:07:", F<Text>(chocolate, "m_SendTimeText").text);   // 480 s

            // Setting nextUnLockTime to the current UTC ticks ends the wait at once. The next 35
            // frames let the item switch back to its send button.
            F<ContactGiftData>(chocolate, "mGiftData").nextUnLockTime = DateTime.UtcNow.Ticks;   // the time has passed
            Player.Step(35);
            Assert.True(Btn(chocolate, "m_SendBtn").activeSelf);
            Assert.False(Btn(chocolate, "m_TimeBtn").activeSelf);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("AllItems")]
        public void VideoGiftsStayLockedUnlessAllItemsIsBought(string bought)
        {
            StartGame();
            if (bought != null) PSDKMgr.Instance.Billing.MarkPurchased(bought);
            var popup = OpenFromParty();
            OpenGifts(popup, 0);
            var watch = Gift(ContactGiftName.Watch);   // a rewarded-video gift; no video is ever ready

            // Only the AllItems purchase unlocks the video gift. Otherwise its lock button shows,
            // and tapping it opens Store_NoInternet; closing that leaves the contacts popup open.
            Assert.Equal(bought != null, Btn(watch, "m_SendBtn").activeSelf);
            Assert.Equal(bought == null, Btn(watch, "m_LockBtn").activeSelf);
            if (bought == null)
            {
                Player.Click(Btn(watch, "m_LockBtn"));
                Player.Step(5);
                Assert.NotNull(Find("Store_NoInternet"));
                Player.Click(Program.Pressed("Close")); // the player's `click Close` presses the top popup's
                Player.Step(30);
                Assert.Null(Find("Store_NoInternet"));
                Assert.NotNull(Object.FindObjectOfType<GameContactPopupOLD>());
            }
        }

        /// <summary>
        /// Each record reads as name:content. The content is the image's sprite name, or the text
        /// when the image field or its sprite is null; the ?. and ?? operators let the missing
        /// image fall through to the text.
        /// </summary>
        static string[] Records() => Object.FindObjectsOfType<GameContactMsgRecordItemCtrl>()
            .Select(r => r.name + ":" + (F<Image>(r, "m_RecordImage")?.sprite?.name ?? F<Text>(r, "m_RecordText")?.text)).ToArray();

        [Fact]
        public void ChatRepliesAfterASecondAndAddsHeartsOnceADay()
        {
            StartGame();
            var popup = OpenFromParty();
            Player.Click(Find("MsgButton"));
            Player.Step(15);
            Player.Click(Find("msg_text"));   // Text_001
            Player.Step(15);
            // Right after sending there is one record. The reply comes 20 frames later as a left
            // record, and it counts one message sent overall and one for Boy.
            Assert.Single(Records());
            Player.Step(20);
            var records = Records();
            Assert.Equal(2, records.Length);
            Assert.StartsWith("record_left_", records[1]);
            Assert.Equal(1, GameContactData.Instance.recordModel.msgSendTimes);
            Assert.Equal(1, Role(ContactRoleName.Boy).getMsgNumber);

            Player.Click(Find("MsgBack"));
            Player.Step(90);
            // Leaving the chat adds 10 hearts to Boy, taking him from 80 to 90, and clears the
            // records.
            Assert.Equal(90, Role(ContactRoleName.Boy).relationship);
            Assert.Empty(Records());

            Player.Click(Find("MsgButton"));
            Player.Step(15);
            Player.Click(Find("msg_text"));
            Player.Step(40);
            Player.Click(Find("MsgBack"));
            Player.Step(90);
            Assert.Equal(90, Role(ContactRoleName.Boy).relationship);   // not twice in a day
        }

        [Fact]
        public void TheBoyStillRepliesAfterTheChatWasClearedBeforeHisReply()
        {
            StartGame();
            var popup = OpenFromParty();
            Player.Click(Find("MsgButton"));
            Player.Step(15);
            Player.Click(Find("msg_text"));
            // Clear is called between the send and the reply's second. The two records expected
            // after the next message show the clear did not stop the boy replying.
            F<GameContactMagCtrl>(popup, "m_MsgCtr").Clear();   // within the reply's second
            Player.Step(40);
            Player.Click(Find("msg_text"));
            Player.Step(40);
            Assert.Equal(2, Records().Length);
        }

        [Theory]
        [InlineData("Img_010", 4, "dice_5", "dice_6", true)]
        [InlineData("Img_009", 4, "stone", "stone", false)]   // a tie: no reply
        public void ChatGamesRollForBothAndReplyUnlessTied(string game, int seed, string mine, string bots, bool reply)
        {
            StartGame();
            OpenFromParty();
            Player.Click(Find("MsgButton"));
            Player.Step(15);
            // Seeding Random just before the click makes both rolls repeatable, so each case's
            // seed yields the pair shown.
            UnityEngine.Random.InitState(seed);
            Player.Click(Find(game));
            Player.Step(90);

            var records = Records();
            Assert.Equal("record_right_emoji:" + mine, records[0]);
            Assert.Equal("record_left_emoji:" + bots, records[1]);
            // A third record is the bot's reply; a tie leaves only the two rolls.
            Assert.Equal(reply ? 3 : 2, records.Length);
        }

        [Theory]
        [InlineData(CallMsgGameVale.Stone, CallMsgGameVale.Cloth, true)]
        [InlineData(CallMsgGameVale.Cloth, CallMsgGameVale.Scissors, true)]
        [InlineData(CallMsgGameVale.Scissors, CallMsgGameVale.Stone, true)]
        [InlineData(CallMsgGameVale.Cloth, CallMsgGameVale.Stone, false)]
        [InlineData(CallMsgGameVale.Two, CallMsgGameVale.Five, true)]
        [InlineData(CallMsgGameVale.Six, CallMsgGameVale.One, false)]
        public void TheBotWinsByTheGamesRule(CallMsgGameVale mine, CallMsgGameVale bots, bool botWins)
        {
            // In these cases BotResult is true when the bot's value beats the player's: cloth over
            // stone, scissors over cloth, stone over scissors. For dice the higher number wins,
            // e.g. Five over Two, and One loses to Six.
            Assert.Equal(botWins, mine.BotResult(bots));
        }

        [Theory]
        [InlineData(FavorPointsActivityType.DanceWin, 98, 100)]
        [InlineData(FavorPointsActivityType.DanceLose, 84, 88)]
        public void FavorPointsGoToTheChosenBoyUpTo100AndAreSaved(FavorPointsActivityType type, int once, int twice)
        {
            StartGame();
            var data = GameContactData.Instance;
            // Boy is the chosen role from the start, so favor points go to him.
            Assert.Equal(ContactRoleName.Boy, data.recordModel.curRole);

            // From Boy's 80 hearts, DanceWin gives 98 and then caps at 100. DanceLose adds 4 each
            // time, giving 84 and then 88. The second value is read from a new record model, which
            // shows it was saved.
            data.UpdateFavorPoints(type);
            Assert.Equal(once, data.curRoleData.relationship);
            data.UpdateFavorPoints(type);
            Assert.Equal(twice, new GameContactRecordStateModel().RoleList[0].relationship);
        }

        [Theory]
        [InlineData(11, 30)]
        [InlineData(30, 10)]   // two periods of -20 from 30, held at Victor's minimum of 10
        public void HeartsFadeEveryTwelveHoursDownToTheBoysMinimum(int hoursAgo, int hearts)
        {
            StartGame();
            var victor = Role(ContactRoleName.Victor);
            // lastActivity holds UTC ticks. With 11 hours, no full 12-hour period has passed, so
            // Victor keeps his 30 hearts.
            victor.lastActivity = DateTime.UtcNow.AddHours(-hoursAgo).Ticks;

            GameContactData.Instance.HeartAutoReduce(victor);

            Assert.Equal(hearts, victor.relationship);
        }

        [Fact]
        public void LaterChecksWithNoNewActivityDoNotChargeTheSameHoursAgain()
        {
            StartGame();
            var scott = Role(ContactRoleName.Scott);
            // Thirteen hours is one period, so Scott loses 15, going from 40 to 25. The second
            // call must not charge the same hours again.
            scott.lastActivity = DateTime.UtcNow.AddHours(-13).Ticks;
            GameContactData.Instance.HeartAutoReduce(scott);
            GameContactData.Instance.HeartAutoReduce(scott);   // e.g. the next launch
            Assert.Equal(40 - 15, scott.relationship);
        }

        [Fact]
        public void ReachingARankLetsTheBoysOfThatRankBeUnlocked()
        {
            StartGame();
            var data = GameContactData.Instance;
            // Every role is locked first, then the character index is set to 60. In this case the
            // roles with unLockRank 65 and above become CanUnlock, while Paul's 55 stays locked.
            // NewUnLockRole then returns Boy.
            data.recordModel.RoleList.ForEach(r => r.isNewUnLock = ContactNewUnlockType.Locked);
            Get<GameRecordStateModel>().CharacterLastIndex = 60;

            data.AddNewUnLockRole();

            Assert.Equal(new[] { 100, 75, 75, 65 }, data.recordModel.RoleList.FindAll(r => r.isNewUnLock == ContactNewUnlockType.CanUnlock).Select(r => r.unLockRank));
            Assert.Equal(ContactNewUnlockType.Locked, Role(ContactRoleName.Paul).isNewUnLock);   // rank 55
            Assert.Equal(Role(ContactRoleName.Boy), data.NewUnLockRole());
        }
    }
}
