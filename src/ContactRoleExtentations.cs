/*
 * Maps each BoyHobby value to the localization key for its label, returning the key rather than
 * translated text.
 */
using UnityEngine;
using TabTale;

public static class ContactRoleExtentations {

	/// <summary>
	/// 男生爱好语言
	/// </summary>
	public static string HobbyLanguage(this BoyHobby _this)
	{
		// Most keys end in the lower-case hobby name, but Arts maps to
		// "txt_contact_skill_classical".
		switch(_this)
		{
		case BoyHobby.Reading:return "txt_contact_skill_reading";
		case BoyHobby.Sports:return "txt_contact_skill_sports";
		case BoyHobby.Technology:return "txt_contact_skill_technology";
		case BoyHobby.Fashion:return "txt_contact_skill_fashion";
		case BoyHobby.Gardening:return "txt_contact_skill_gardening";
		case BoyHobby.Travel:return "txt_contact_skill_travel";
		case BoyHobby.Dance:return "txt_contact_skill_dance";
		case BoyHobby.Hiking:return "txt_contact_skill_hiking";
		case BoyHobby.Bakery:return "txt_contact_skill_bakery";
		case BoyHobby.Arts:return "txt_contact_skill_classical";
		case BoyHobby.Cooking:return "txt_contact_skill_cooking";
		case BoyHobby.Camping:return "txt_contact_skill_camping";
		case BoyHobby.Singing:return "txt_contact_skill_singing";
		case BoyHobby.Painting:return "txt_contact_skill_painting";
		case BoyHobby.Food:return "txt_contact_skill_food";
		case BoyHobby.Writing:return "txt_contact_skill_writing";
		case BoyHobby.Fitness:return "txt_contact_skill_fitness";
		case BoyHobby.Drawing:return "txt_contact_skill_drawing";
		case BoyHobby.Music:return "txt_contact_skill_music";
		// A value without a case returns an empty string instead of a key.
		default:return string.Empty;
		}
	}
}
