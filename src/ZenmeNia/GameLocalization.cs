using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// Text of the game by key, read from the "Localization" text in Resources (a JSON object of key to
	/// text); a key with no text there is shown as the key itself.
	/// </summary>
	public static class GameLocalization
	{
		private static Dictionary<string, string> s_Texts;

		public static string Get(string key)
		{
			if (s_Texts == null)
			{
				TextAsset asset = Resources.Load<TextAsset>("Localization");
				s_Texts = asset != null && !string.IsNullOrEmpty(asset.text)
					? JsonConvert.DeserializeObject<Dictionary<string, string>>(asset.text)
					: new Dictionary<string, string>();
			}
			string text;
			return s_Texts.TryGetValue(key, out text) ? text : key;
		}
	}
}
