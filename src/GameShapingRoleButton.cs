/*
 * Avatar role button: on Start it loads a PNG from the app's persistent data folder in a coroutine
 * and, if that succeeds, shows it as a 95 by 95 sprite; ChangeImage instead swaps in a numbered
 * sprite by name.
 */
using UnityEngine;
using ZenmeNia;
using TabTale;
using System.Collections;


public class GameShapingRoleButton: TallenorUINormalButton
{
	[SerializeField]
	private UnityEngine.UI.Image m_RoleButton;
	// Use this for initialization
	protected override void Start () 
    {
        base.Start();
        SetAvatarImage();
	}
    /// <summary>
    /// pIndex is padded to three digits, so 2 gives characterAvatarImage_002, and SetNativeSize
    /// then sizes the image to that sprite.
    /// </summary>
    public void ChangeImage(int pIndex)
    {
        string tImgName = string.Format("characterAvatarImage_{0:D3}", pIndex);
        TallenorSprite.SetSprite(m_RoleButton, tImgName, false);
        m_RoleButton.SetNativeSize();
    }
    private void SetAvatarImage()
    {
        // With no image assigned, no load is started.
        if (m_RoleButton == null)
        {
            return;
        }
        string tPath = string.Format("{0}/{1}", Application.persistentDataPath, "characterAvatarImage_gymgirl.png");
        StartCoroutine(ProcessDownloadImage(tPath, m_RoleButton));
    }
    public IEnumerator ProcessDownloadImage(string pImagePath, UnityEngine.UI.Image pImage)
    {
        string tHeader = (Application.platform == RuntimePlatform.IPhonePlayer) ? "file://" : "file://";
        pImagePath = tHeader + pImagePath;
        Texture2D tTexture = null;
        using (WWW www = new WWW(pImagePath))
        {
            // Yielding the WWW waits until the read finishes; on error the message is logged and
            // the image keeps its current sprite.
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
				Debug.LogError(www.error);
				tTexture = null;
            }
            else
            {
                tTexture = www.textureNonReadable;
            }
        }
        if (tTexture != null)
        {
            // A pivot of 0.5, 0.5 centres the sprite; the Vector3 converts implicitly to the
            // Vector2 pivot.
            pImage.sprite = Sprite.Create(tTexture, new Rect(0, 0, tTexture.width, tTexture.height), Vector3.one * 0.5f);
            pImage.GetComponent<RectTransform>().SetSize(new Vector2(95, 95));
        }
    }
}
