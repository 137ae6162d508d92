using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reads the pictures that the game saved in the persistent-data folder (the avatar photos the map
/// writes, named "NAME_gymgirl.png").
/// </summary>
public class DownloadImage
{
	public static readonly DownloadImage instance = new DownloadImage();

	public string GetTexturePersistentDataPath(string pTextureName)
	{
		return Application.persistentDataPath + "/" + string.Format("{0}_{1}", pTextureName, "gymgirl") + ".png";
	}

	/// <summary>
	/// Loads the file and hands the texture on; a missing file is logged and nothing is handed on.
	/// </summary>
	public System.Collections.IEnumerator ProcessDownloadImage(string pImagePath, Action<Texture2D, Image, Vector2> pImageCallBack, Image pImage, Vector2 pSize)
	{
		Texture2D tTexture = null;
		using (WWW www = new WWW("file://" + pImagePath)) {
			yield return www;
			if (!string.IsNullOrEmpty(www.error)) {
				Debug.LogError(www.error);
			} else {
				tTexture = www.textureNonReadable;
			}
		}
		if (tTexture != null) {
			pImageCallBack.Invoke(tTexture, pImage, pSize);
		}
	}
}
