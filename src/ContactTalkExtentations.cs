/*
 * Chooses the contact's automatic replies in a chat: an emoji answer to a sent image, an emoji
 * after a rock-paper-scissors round, and a text or emoji answer to a sent text. It also builds the
 * localization key for a text message. Several replies are picked at random, either from a small
 * candidate list through GetRandomItem or with CCTool.RandomBool, so the same input can give
 * different answers. gameResult relies on BotResult to decide the round before it chooses from an
 * emoji pool.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TabTale;

public static class ContactTalkExtentations
{

	/// <summary>
	/// 发送图片回复
	/// </summary>
	public static ContactMsgEmojiType ImgReply(this ContactMsgEmojiType _this)
	{
		// Each image has its own candidate replies; for example, Img_004 answers with one of
		// Img_005, Img_015 or Img_012. An image without a case always gets Img_001.
		switch(_this)
		{
		case ContactMsgEmojiType.Img_002:
		case ContactMsgEmojiType.Img_003:
			return new List<ContactMsgEmojiType>{ContactMsgEmojiType.Img_011,ContactMsgEmojiType.Img_014}.GetRandomItem ();
		case ContactMsgEmojiType.Img_004:
			return new List<ContactMsgEmojiType>{ContactMsgEmojiType.Img_005,ContactMsgEmojiType.Img_015,ContactMsgEmojiType.Img_012}.GetRandomItem ();
		case ContactMsgEmojiType.Img_005:
			return new List<ContactMsgEmojiType>{ContactMsgEmojiType.Img_004,ContactMsgEmojiType.Img_015,ContactMsgEmojiType.Img_012}.GetRandomItem ();
		case ContactMsgEmojiType.Img_008:
			return new List<ContactMsgEmojiType>{ContactMsgEmojiType.Img_011,ContactMsgEmojiType.Img_014,ContactMsgEmojiType.Img_013}.GetRandomItem ();
		case ContactMsgEmojiType.Img_001:
		case ContactMsgEmojiType.Img_006:
		case ContactMsgEmojiType.Img_007:
			return new List<ContactMsgEmojiType>{ContactMsgEmojiType.Img_015,ContactMsgEmojiType.Img_014,ContactMsgEmojiType.Img_011}.GetRandomItem ();
		default:
			return ContactMsgEmojiType.Img_001;		

		}
	}

	/// <summary>
	/// 玩游戏结果
	/// </summary>
	public static ContactMsgEmojiType gameResult(this ContactMsgEmojiType  _this,CallMsgGameVale pOurResut,CallMsgGameVale pBotResut)
	{
		// BotResult is called with our value first, so isWin is true when the bot's value beats
		// ours. That outcome draws from two emojis; any other, including a tie, draws from six.
		bool isWin=BotResult(pOurResut,pBotResut);
		if(isWin)
		{
			return new List<ContactMsgEmojiType>{ContactMsgEmojiType.Img_004,ContactMsgEmojiType.Img_015}.GetRandomItem();
		}
		return new List<ContactMsgEmojiType>{ContactMsgEmojiType.Img_002,ContactMsgEmojiType.Img_003,ContactMsgEmojiType.Img_012,ContactMsgEmojiType.Img_013,ContactMsgEmojiType.Img_008,ContactMsgEmojiType.Img_005}.GetRandomItem();

	}

	public static bool BotResult(this CallMsgGameVale _this,CallMsgGameVale pBotVale)
	{
		bool isWin = false;
		// The ordinal comparison sets a default for any pair. The checks below then override it
		// for each of the six unequal Stone, Scissors and Cloth pairs by the usual rules; for
		// example, bot Stone against our Scissors gives true. Equal values match none of the
		// checks and stay false.
		if (pBotVale > _this)
		{
			isWin = true;
		}

		if (pBotVale == CallMsgGameVale.Cloth && _this == CallMsgGameVale.Scissors)
		{
			isWin = false;
		}else if (pBotVale == CallMsgGameVale.Cloth && _this == CallMsgGameVale.Stone)
		{
			isWin = true;
		}else if (pBotVale == CallMsgGameVale.Stone && _this == CallMsgGameVale.Scissors)
		{
			isWin = true;
		}else if (pBotVale == CallMsgGameVale.Stone && _this == CallMsgGameVale.Cloth)
		{
			isWin = false;
		}else if (pBotVale == CallMsgGameVale.Scissors && _this == CallMsgGameVale.Stone)
		{
			isWin = false;
		}else if (pBotVale == CallMsgGameVale.Scissors && _this == CallMsgGameVale.Cloth)
		{
			isWin = true;
		}

		return isWin;
	}


    /// <summary>
    /// 消息内容多语言
    /// </summary>
    /// <returns>The text language.</returns>
    /// <param name="_this"> 消息枚举</param>
    public static string MsgTextLanguage(this ContactMsgTextType _this)
    {
        // The enum's integer value is padded to at least three digits, so 7 gives
        // "txt_contact_msg_007", and that key is passed to GameLocalization.Get to return the
        // translated text.
        int index = (int)(_this);
		var name = string.Format ("txt_contact_msg_{0:D3}", index);
		return ZenmeNia.GameLocalization.Get (name);
    }

	/// <summary>
	/// 文本回复
	/// </summary>
	public static Pair<Type,int> TextReply(this ContactMsgTextType _this)
	{
		// Shared pool for the cases that answer with a random emoji. Each Pair holds the enum's
		// Type, which tells a text reply from an emoji reply, and the number written in the
		// member's name.
		var list =  new List<Pair<Type,int>>{ new Pair<Type, int>(ContactMsgEmojiType.Img_011.GetType(),11),new Pair<Type, int>(ContactMsgEmojiType.Img_014.GetType(),14),new Pair<Type, int>(ContactMsgEmojiType.Img_015.GetType(),15)};
		switch(_this)
		{
		case ContactMsgTextType.Text_001:
			// Text_001, Text_002 and Text_011 choose between two fixed replies on a coin flip; the
			// other cases are fixed or drawn from the shared pool.
			if(CCTool.RandomBool)
				return new Pair<Type,int>(ContactMsgTextType.Text_002.GetType(),2);
			return new Pair<Type,int>(ContactMsgEmojiType.Img_015.GetType(),15);
		case ContactMsgTextType.Text_002:
			if(CCTool.RandomBool)
				return new Pair<Type,int>(ContactMsgTextType.Text_002.GetType(),2);
			return new Pair<Type,int>(ContactMsgTextType.Text_001.GetType(),1);
		case ContactMsgTextType.Text_003:return new Pair<Type,int>(ContactMsgTextType.Text_003.GetType(),3);
		case ContactMsgTextType.Text_004:return list.GetRandomItem();
		case ContactMsgTextType.Text_005:return list.GetRandomItem();
		case ContactMsgTextType.Text_009:return new Pair<Type,int>(ContactMsgEmojiType.Img_015.GetType(),15);
		case ContactMsgTextType.Text_010:return new Pair<Type,int>(ContactMsgEmojiType.Img_005.GetType(),5);
		case ContactMsgTextType.Text_011:
			if(CCTool.RandomBool)
				return new Pair<Type,int>(ContactMsgTextType.Text_002.GetType(),2);
			return new Pair<Type,int>(ContactMsgEmojiType.Img_015.GetType(),15);
		case ContactMsgTextType.Text_012:return list.GetRandomItem();
		case ContactMsgTextType.Text_013:return list.GetRandomItem();
		// A text value without a case returns null, so callers must check for it.
		default:
			return null;
		}
	}
}
