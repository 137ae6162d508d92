/*
 * Keeps the chat history for a contact: player messages appear as right-side bubbles, and the bot
 * answers on the left after a delay. Emoji and text buttons reach it through TallenorSignals. Each
 * send raises mGirlSendCount, and only the reply coroutine that brings the count back to zero
 * answers, so a burst of sends gets one reply. Img_009 and Img_010 start a mini-game instead; its
 * result callback leads to OnGameFinished and a bot game of its own. ResetScroll keeps at most ten
 * bubbles and scrolls the content after every addition.
 */
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using TabTale;
using UnityEngine;
using UnityEngine.UI;


public class GameContactMsgRecordCtrl : GameView
{
    [SerializeField] private ScrollRect mRecordScrollRect;
    [SerializeField] private GridLayoutGroup mRecordGrid;

    [Inject] public SoundManager soundManager { get; set; }

    /// <summary>
    /// Messages sent but not yet answered; BotTakl and OnGameFinished decrement it, and Clear
    /// resets it.
    /// </summary>
    private int mGirlSendCount = 0;

    /// <summary>
    /// Lines of which one is posted on the left when a role opens with hadNewGiftMsg set.
    /// </summary>
    List<ContactMsgTextType> mNewGiftMsg = new List<ContactMsgTextType>
    {
        ContactMsgTextType.Text_006,
        ContactMsgTextType.Text_007,
        ContactMsgTextType.Text_008
    };


    protected override void AddListeners()
    {
        base.AddListeners();
        TallenorSignals.OnContactCallTalkEmojiButtonClick.AddListener(OnEmojiClick);
        TallenorSignals.OnContactCallTalkTextButtonClick.AddListener(OnTextClick);
    }

    protected override void RemoveListeners()
    {
        TallenorSignals.OnContactCallTalkEmojiButtonClick.RemoveListener(OnEmojiClick);
        TallenorSignals.OnContactCallTalkTextButtonClick.RemoveListener(OnTextClick);
        base.RemoveListeners();
    }

    /// <summary>
    /// Mini-game emojis skip BotTakl because their answer comes through OnCallGameEnd and
    /// OnGameFinished, which does the matching decrement.
    /// </summary>
    void OnEmojiClick(ContactMsgEmojiType pType)
    {
        GameContactData.Instance.recordModel.msgSendTimes++;
        mGirlSendCount++;
        AddEmoji(pType, false);
        if (pType != ContactMsgEmojiType.Img_009 && pType != ContactMsgEmojiType.Img_010)
            StartCoroutine(BotTakl(typeof(ContactMsgEmojiType), (int) pType));
    }

    void OnTextClick(ContactMsgTextType pText)
    {
        GameContactData.Instance.recordModel.msgSendTimes++;

        mGirlSendCount++;
        AddText(pText, false);
        StartCoroutine(BotTakl(typeof(ContactMsgTextType), (int) pText));
    }

    /// <summary>
    /// Right-side mini-game bubbles get OnCallGameEnd so the player's result reaches
    /// OnGameFinished. Assigning it after Init still works because both mini-game coroutines yield
    /// before they read the callback.
    /// </summary>
    public GameContactMsgRecordItemCtrl AddEmoji(ContactMsgEmojiType pType, bool pIsLeft)
    {
        string resName = pIsLeft ? "ContactRecord/record_left_emoji" : "ContactRecord/record_right_emoji";
        var ctrl = TallenorLoad.Instantiate<GameContactMsgRecordItemCtrl>(resName, mRecordGrid.transform);
        ctrl.Init(pType);
        if (pType == ContactMsgEmojiType.Img_009 || pType == ContactMsgEmojiType.Img_010)
        {
            if (!pIsLeft)
                ctrl.OnCallGameEnd = pValue => { OnGameFinished(pValue); };
        }

        ResetScroll();
        return ctrl;
    }

    public GameContactMsgRecordItemCtrl AddText(ContactMsgTextType pText, bool pIsLeft)
    {
        string resName = pIsLeft ? "ContactRecord/record_left_text" : "ContactRecord/record_right_text";
        var ctrl = TallenorLoad.Instantiate<GameContactMsgRecordItemCtrl>(resName, mRecordGrid.transform);
        ctrl.Init(pText.MsgTextLanguage());
        ResetScroll();
        return ctrl;
    }

    /// <summary>
    /// Drops the oldest bubbles until ten remain. Each child is detached before Destroy because
    /// Destroy only takes effect at frame end, and childCount would never fall otherwise.
    /// </summary>
    void ResetScroll()
    {
        int count = mRecordGrid.transform.childCount;
        while (count > 10)
        {
            Transform child = mRecordGrid.transform.GetChild(0);
            child.parent = null;
            Destroy(child.gameObject);
            count = mRecordGrid.transform.childCount;
        }

        // Content height is one row per bubble, e.g. a cell of 80 plus spacing of 10 over 4
        // bubbles gives 360.
        float rowHeight = mRecordGrid.cellSize.y + mRecordGrid.spacing.y;
        float height = rowHeight * count;


        mRecordGrid.gameObject.transform.SetLocal_Y(height + 5);
        mRecordScrollRect.content.SetHeight(height);

        // Any running tween on the content is cancelled first, so repeated additions don't stack
        // slides.
        LeanTween.cancel(mRecordScrollRect.content.gameObject);
        LeanTween.moveLocalY(mRecordScrollRect.content.gameObject, -rowHeight, 0.3f);
    }

    /// <summary>
    /// Waits a second, then answers only if no newer message arrived. Two texts sent 0.5s apart
    /// make the count 2; the first coroutine drops it to 1 and quits, and the second drops it to 0
    /// and replies to the second text. Emoji replies come from ImgReply, while TextReply may give
    /// an emoji, a text, or null for no answer.
    /// </summary>
    IEnumerator BotTakl(System.Type pType, int pValue)
    {
        yield return new WaitForSeconds(1f);
        mGirlSendCount--;
        if (mGirlSendCount != 0)
        {
            yield break;
        }

        if (pType.Equals(typeof(ContactMsgEmojiType)))
        {
            ContactMsgEmojiType tContactTalkType = ((ContactMsgEmojiType) pValue).ImgReply();
            AddEmoji(tContactTalkType, true);
        }
        else if (pType.Equals(typeof(ContactMsgTextType)))
        {
            Pair<System.Type, int> tReply = ((ContactMsgTextType) pValue).TextReply();
            if (tReply == null)
            {
                yield break;
            }

            if (tReply.First.Equals(typeof(ContactMsgEmojiType)))
            {
                AddEmoji((ContactMsgEmojiType) tReply.Second, true);
            }
            else if (tReply.First.Equals(typeof(ContactMsgTextType)))
            {
                AddText((ContactMsgTextType) tReply.Second, true);
            }
        }
    }

    /// <summary>
    /// Posts the bot's result emoji for a lost round after 0.2s, unless the player has sent
    /// something since.
    /// </summary>
    IEnumerator BotFailTaklAuto(ContactMsgEmojiType pType = ContactMsgEmojiType.None)
    {
        yield return new WaitForSeconds(0.2f);
        if (mGirlSendCount != 0)
        {
            yield break;
        }

        AddEmoji(pType, true);
    }

    /// <summary>
    /// When the bot's round succeeds, it answers with Text_014 about a third of the time and
    /// otherwise with the result emoji, again only if nothing new was sent.
    /// </summary>
    IEnumerator BotSuccessTaklAuto(ContactMsgEmojiType pType = ContactMsgEmojiType.None)
    {
        yield return new WaitForSeconds(0.2f);
        if (mGirlSendCount != 0)
        {
            yield break;
        }

        if (Random.value < 0.33f)
        {
            AddText(ContactMsgTextType.Text_014, true);
        }
        else
        {
            AddEmoji(pType, true);
        }
    }

    /// <summary>
    /// Consumes the flag set by a gift send, posts one random line from mNewGiftMsg and saves, so
    /// the line appears once.
    /// </summary>
    public void Init(ContactRoleData pRole)
    {
        if (pRole.hadNewGiftMsg)
        {
            pRole.hadNewGiftMsg = false;
            AddText(mNewGiftMsg.GetRandomItem(), true);
            GameContactData.Instance.Save();
        }
    }

    public void Clear()
    {
        // Replies still pending belong to the cleared messages and would miscount.
        StopAllCoroutines();
        mGirlSendCount = 0;
        mRecordGrid.transform.RemoveAllChildren();
        ResetScroll();
    }

    /// <summary>
    /// Runs when the player's mini-game ends. If that was the last pending message, the bot starts
    /// its own game: player values of 6 or less get Img_010, and larger ones keep Img_009. When the
    /// bot's game ends with a different value, gameResult picks the emoji and BotResult chooses the
    /// success or failure reply; equal values produce no reply.
    /// </summary>
    public void OnGameFinished(CallMsgGameVale pValue)
    {
        mGirlSendCount--;
        if (mGirlSendCount != 0)
        {
            return;
        }

        // Created directly rather than through AddEmoji, so that only the callback below, not
        // OnGameFinished, handles the bot's result.
        var ctrl =
            TallenorLoad.Instantiate<GameContactMsgRecordItemCtrl>("ContactRecord/record_left_emoji",
                mRecordGrid.transform);
        ContactMsgEmojiType tContactTalkType = ContactMsgEmojiType.Img_009;

        if ((int) pValue <= 6)
        {
            tContactTalkType = ContactMsgEmojiType.Img_010;
        }

        ctrl.Init(tContactTalkType);
        ResetScroll();
        ctrl.OnCallGameEnd = pVal =>
        {
            if (pValue != pVal)
            {
                tContactTalkType = tContactTalkType.gameResult(pValue, pVal);
                bool isSuccess = ContactTalkExtentations.BotResult(pValue, pVal);
                if (isSuccess)
                    StartCoroutine(BotSuccessTaklAuto(tContactTalkType));
                else
                    StartCoroutine(BotFailTaklAuto(tContactTalkType));
            }
        };
    }
}
