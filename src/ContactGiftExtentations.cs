/*
 * Extension methods on ContactGiftName that turn one gift into what the contact feature needs:
 * whether it suits a list of BoyHobby values, its icon path, its display name and its localization
 * key. Each method is a single switch over the same twenty gifts, so adding a gift means adding a
 * case to every method. A gift with no case falls to the false or empty-string default. None of
 * the methods keep state, so they can be called in any order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public static class ContactGiftExtentations {

	/// <summary>
	/// 礼物爱好映射爱好列表
	/// </summary>
	public static bool GiftMappingBobby(this ContactGiftName _this, List<BoyHobby> pHobbies)
	{
		// Gifts come in pairs or a triple, and a gift matches when the list holds any one of the
		// hobbies named in its case. For example, Cake with a list of Bakery and Music gives true
		// through Bakery. An empty list matches nothing except Rose.
		bool isMatch = false;
		switch (_this)
		{
		case ContactGiftName.Pen:       
		case ContactGiftName.Books:
			{
				// Contains is called on the list here and in every other matching case, so only
				// Rose and gifts without a case never read pHobbies.
				if(pHobbies.Contains(BoyHobby.Reading) || pHobbies.Contains(BoyHobby.Writing))
					isMatch= true;
			}
			break;
		case ContactGiftName.SportsBracelet:      
		case ContactGiftName.Shoes:     
			{
				if(pHobbies.Contains(BoyHobby.Sports) || pHobbies.Contains(BoyHobby.Fitness))
					isMatch= true;
			}
			break;
		case ContactGiftName.Keyboard:      
		case ContactGiftName.Mobile:  
			{
				// Returning here gives the same result as setting isMatch, since nothing after the
				// switch changes it.
				if(pHobbies.Contains(BoyHobby.Technology))
					return true;

			}
			break;
		case ContactGiftName.Perfume:       
		case ContactGiftName.Watch:
			{
				if(pHobbies.Contains(BoyHobby.Fashion))
					isMatch= true;
			}
			break;
		case ContactGiftName.Chocklate:      
		case ContactGiftName.Cake:    
			{
				if(pHobbies.Contains(BoyHobby.Cooking) || pHobbies.Contains(BoyHobby.Bakery) || pHobbies.Contains(BoyHobby.Food))
					isMatch= true;
			}
			break;
		case ContactGiftName.Backpack:     
		case ContactGiftName.Camera:    
			{
				if(pHobbies.Contains(BoyHobby.Travel) || pHobbies.Contains(BoyHobby.Hiking) || pHobbies.Contains(BoyHobby.Camping))
					isMatch= true;
			}
			break;
		case ContactGiftName.CDPlayer:     
		case ContactGiftName.Earphone:   
		case ContactGiftName.Speaker:  
			{
				if(pHobbies.Contains(BoyHobby.Music) || pHobbies.Contains(BoyHobby.Dance) || pHobbies.Contains(BoyHobby.Singing))
					isMatch= true;
			}
			break;
		case ContactGiftName.Drawingbook:    
		case ContactGiftName.Watercolor:       
			{
				if(pHobbies.Contains(BoyHobby.Arts) || pHobbies.Contains(BoyHobby.Drawing) || pHobbies.Contains(BoyHobby.Painting))
					isMatch= true;
			}
			break;
		case ContactGiftName.Pottedcactus:        
		case ContactGiftName.FishTank:  
			{
				if(pHobbies.Contains(BoyHobby.Gardening))
					isMatch= true;
			}
			break;
		// Rose matches every hobby list, including an empty one, without looking at it.
		case ContactGiftName.Rose: 
			isMatch = true;
			break;
		// Gifts without a case never match.
		default:
    		isMatch = false;
    		break;
		}
		return isMatch;
	}

	/// <summary>
	/// 礼物图标
	/// </summary>
	public static string GiftIco(this ContactGiftName _this)
	{	
		// A gift with no case leaves imgName empty, so the method then returns just the "gifts/"
		// prefix.
		string imgName=string.Empty;
		switch(_this)
		{
		case ContactGiftName.Pen :  imgName= "ico_pen";break;
		case ContactGiftName.Books :  imgName= "ico_books";break;
		case ContactGiftName.SportsBracelet :  imgName= "ico_sports_bracelet";break;
		case ContactGiftName.Shoes :  imgName= "ico_shoes";break;
		case ContactGiftName.Keyboard :  imgName= "ico_keyboard";break;
		case ContactGiftName.Mobile :  imgName= "ico_mobile";break;
		case ContactGiftName.Rose :  imgName= "ico_rose";break;
		case ContactGiftName.Perfume :  imgName= "ico_perfume";break;
		case ContactGiftName.Watch :  imgName= "ico_watch";break;
		case ContactGiftName.Chocklate :  imgName= "ico_chocklate";break;
		case ContactGiftName.Cake :  imgName= "ico_cake";break;
		case ContactGiftName.Backpack :  imgName= "ico_backpack";break;
		case ContactGiftName.Camera :  imgName= "ico_camera";break;
		case ContactGiftName.CDPlayer :  imgName= "ico_cdplayer";break;
		case ContactGiftName.Earphone :  imgName= "ico_earphone";break;
		case ContactGiftName.Speaker :  imgName= "ico_speaker";break;
		case ContactGiftName.Drawingbook :  imgName= "ico_drawing_book";break;
		case ContactGiftName.Watercolor :  imgName= "ico_watercolor";break;
		case ContactGiftName.Pottedcactus :  imgName= "ico_potted_cactus";break;
		case ContactGiftName.FishTank :  imgName= "ico_flower";break;
		}
		// Every icon name is returned under the gifts/ prefix, e.g. Camera gives
		// "gifts/ico_camera".
		return "gifts/"+imgName;
	}

	/// <summary>
	/// 礼物名称
	/// </summary>
	public static string GiftName(this ContactGiftName _this)
	{
		// Returns an English label rather than a localization key; Chocklate and CDPlayer are
		// shown as "Chocolates" and "Music Player" instead of their member names. A gift with no
		// case gives an empty string.
		string name=string.Empty;
		switch(_this)
		{
		case ContactGiftName.Pen :  name= "Pen";break;
		case ContactGiftName.Books :  name= "Books";break;
		case ContactGiftName.SportsBracelet :  name= "Sports bracelet";break;
		case ContactGiftName.Shoes :  name= "Shoes";break;
		case ContactGiftName.Keyboard :  name= "Keyboard";break;
		case ContactGiftName.Mobile :  name= "Mobile";break;
		case ContactGiftName.Rose :  name= "Rose";break;
		case ContactGiftName.Perfume :  name= "Perfume";break;
		case ContactGiftName.Watch :  name= "Watch";break;
		case ContactGiftName.Chocklate :  name= "Chocolates";break;
		case ContactGiftName.Cake :  name= "Cake";break;
		case ContactGiftName.Backpack :  name= "Backpack";break;
		case ContactGiftName.Camera :  name= "Camera";break;
		case ContactGiftName.CDPlayer :  name= "Music Player";break;
		case ContactGiftName.Earphone :  name= "Earphone";break;
		case ContactGiftName.Speaker :  name= "Speaker";break;
		case ContactGiftName.Drawingbook :  name= "Drawing book";break;
		case ContactGiftName.Watercolor :  name= "Watercolor";break;
		case ContactGiftName.Pottedcactus :  name= "Potted cactus";break;
		case ContactGiftName.FishTank :  name= "Fish tank";break;
		}
		return name;
	}

	/// <summary>
	/// 礼物名字语言包
	/// </summary>
    public static string GiftNameLanguage(this ContactGiftName _this)
	{
		// Returns a key for the localization table, not the text itself; some keys are spelled
		// differently from the member name, such as Earphone giving "txt_contact_gift_earphones".
		// Gifts without a case give an empty string.
		string language=string.Empty;
		switch(_this)
		{
		case ContactGiftName.Pen :  language= "txt_contact_gift_pen";break;
		case ContactGiftName.Books :  language= "txt_contact_gift_books";break;
		case ContactGiftName.SportsBracelet :  language= "txt_contact_gift_sportbracelet";break;
		case ContactGiftName.Shoes :  language= "txt_contact_gift_shoes";break;
		case ContactGiftName.Keyboard :  language= "txt_contact_gift_keyboard";break;
		case ContactGiftName.Mobile :  language= "txt_contact_gift_mobile";break;
		case ContactGiftName.Rose :  language= "txt_contact_gift_rose";break;
		case ContactGiftName.Perfume :  language= "txt_contact_gift_perfume";break;
		case ContactGiftName.Watch :  language= "txt_contact_gift_watch";break;
		case ContactGiftName.Chocklate :  language= "txt_contact_gift_chocolate";break;
		case ContactGiftName.Cake :  language= "txt_contact_gift_cake";break;
		case ContactGiftName.Backpack :  language= "txt_contact_gift_backpack";break;
		case ContactGiftName.Camera :  language= "txt_contact_gift_camera";break;
		case ContactGiftName.CDPlayer :  language= "txt_contact_gift_musicplayer";break;
		case ContactGiftName.Earphone :  language= "txt_contact_gift_earphones";break;
		case ContactGiftName.Speaker :  language= "txt_contact_gift_speaker";break;
		case ContactGiftName.Drawingbook :  language= "txt_contact_gift_drawingbook";break;
		case ContactGiftName.Watercolor :  language= "txt_contact_gift_watercolor";break;
		case ContactGiftName.Pottedcactus :  language= "txt_contact_gift_pottedcactus";break;
		case ContactGiftName.FishTank :  language= "txt_contact_gift_fishtank";break;
		}
		return language;
	}

}
