/*
 * Renders one chat bubble, either localised text or an emoji image, plus the avatar on the left
 * side. Img_009 and Img_010 play as short animations, a three-sprite cycle and a sieve roll, and
 * report a CallMsgGameVale through OnCallGameEnd; the record controller uses that value to run the
 * bot's turn. Left and right variants come from different prefabs and differ in m_IsRight.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

public class GameContactMsgRecordItemCtrl : GameView
{
    [SerializeField] private Image m_RecordImage;
    [SerializeField] private Text m_RecordText;
    [SerializeField] private Sprite[] m_FingerGuessSprite;
    [SerializeField] private List<Sprite> m_SieveVagueSprite;
    [SerializeField] private List<Sprite> m_SieveClearSprite;
    [SerializeField] private Image m_BGImage;
    [SerializeField] private Image m_HeadImage;
    [SerializeField] private bool m_IsRight = false;

    /// <summary>
    /// Receives the mini-game result; it is read only after the animation, so it may be set after
    /// Init.
    /// </summary>
    public Action<CallMsgGameVale> OnCallGameEnd;

    public void Init(string pText)
    {
        if (m_RecordText != null)
        {
            m_RecordText.text = pText;
        }

        InitAvatar();
    }

    /// <summary>
    /// Ordinary emojis load face/ plus the enum value padded to three digits, e.g. 5 gives
    /// face/005. Mini-game emojis hide the bubble background and animate instead.
    /// </summary>
    public void Init(ContactMsgEmojiType pEmoji)
    {
        if (m_RecordImage != null)
        {
            if (pEmoji == ContactMsgEmojiType.Img_009)
            {
                m_BGImage.enabled = false;
                StartCoroutine(FingerGuess());
            }
            else if (pEmoji == ContactMsgEmojiType.Img_010)
            {
                m_BGImage.enabled = false;
                StartCoroutine(Sieve());
            }
            else
            {
                var resName = string.Format("face/{0:D3}", (int) pEmoji);
                TallenorSprite.SetSprite(m_RecordImage, resName, false);
            }
        }

        InitAvatar();
    }

    public void InitAvatar()
    {
        if (m_IsRight)
        {
        }
        else
        {
            // Left bubbles show the current role's avatar, chosen by GameContactPopupOLD.curMsgRole.
            string resName = string.Format("avatar/contact_boy_{0:D3}", GameContactPopupOLD.curMsgRole);
            TallenorSprite.SetSprite(m_HeadImage, resName, true);
            m_BGImage.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Builds a sprite covering the whole texture with a centred pivot; it returns early if the
    /// head image is gone.
    /// </summary>
    void ProcessAvatarImageDownload(Texture2D pTex)
    {
        if (m_HeadImage == null)
        {
            return;
        }

        m_HeadImage.sprite =
            Sprite.Create(pTex, new Rect(0, 0, pTex.width, pTex.height), Vector3.one * 0.5f);
        m_BGImage.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Shows tRandom+1 frames, with tRandom in 7..9, so the last frame is sprite tRandom % 3, and
    /// the reported value uses the same remainder. For example, 8 ends on sprite 2 and reports
    /// Scissors. Needs at least three sprites.
    /// </summary>
    IEnumerator FingerGuess()
    {
        var tRandom = UnityEngine.Random.Range(7, 10);
        for (int i = 0; i <= tRandom; i++)
        {
            m_RecordImage.sprite = m_FingerGuessSprite[i % 3];
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(0.2f);
        if (OnCallGameEnd != null)
        {
            CallMsgGameVale tCallMsgGameVale = CallMsgGameVale.Stone;
            if (tRandom % 3 == 1)
            {
                tCallMsgGameVale = CallMsgGameVale.Cloth;
            }
            else if (tRandom % 3 == 2)
            {
                tCallMsgGameVale = CallMsgGameVale.Scissors;
            }

            OnCallGameEnd(tCallMsgGameVale);
        }
    }

    /// <summary>
    /// Plays every blurred frame, shows one random clear face and reports its index plus one, so N
    /// clear sprites give values 1..N; at least one clear sprite is required.
    /// </summary>
    IEnumerator Sieve()
    {
        for (int i = 0; i < m_SieveVagueSprite.Count; i++)
        {
            m_RecordImage.sprite = m_SieveVagueSprite[i];
            yield return new WaitForSeconds(0.1f);
        }

        int tSpriteIndex = UnityEngine.Random.Range(0, m_SieveClearSprite.Count);
        m_RecordImage.sprite = m_SieveClearSprite[tSpriteIndex];
        yield return new WaitForSeconds(0.2f);

        if (OnCallGameEnd != null)
        {
            OnCallGameEnd((CallMsgGameVale) (tSpriteIndex + 1));
        }
    }
}
