using Game;
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;

/// <summary>
/// The talking head beside the contacts popup's intro bubble: a camera films a copy of the girl (or
/// of the chosen boy) into the RawImage until Clear.
/// </summary>
public class RawImageTool : MonoBehaviour
{
	[SerializeField] private RawImage m_RawImage;
	private Camera mCamera;
	private RenderTexture mTexture;

	public void CreateAvaterGirl()
	{
		GameGlobalData tData = TallenorRoot.GetInstance<GameGlobalData>();
		Create(tData.GetRoleConfigID(GameRoleID.Tallenor), true);
	}

	public void CreateAvaterBoy()
	{
		Create(GameContactData.Instance.curRoleData.name.ToString(), false);
	}

	private void Create(string pConfigId, bool pDress)
	{
		Clear();
		mTexture = new RenderTexture(512, 512, 24);
		mCamera = new GameObject("AvatarCamera").AddComponent<Camera>();
		mCamera.targetTexture = mTexture;
		TallenorRoleEntity tRole = TallenorRoot.GetInstance<TallenorRoleControl>().CreateTempRole(pConfigId, pConfigId, mCamera.transform, pDress);
		tRole.transform.localPosition = new Vector3(0f, -0.9f, 1.4f);
		tRole.transform.localEulerAngles = new Vector3(8f, 180f, 0f);
		m_RawImage.texture = mTexture;
		m_RawImage.enabled = true;
	}

	public void Clear()
	{
		m_RawImage.enabled = false;
		m_RawImage.texture = null;
		if (mCamera != null) {
			Destroy(mCamera.gameObject);
			Destroy(mTexture);
			mCamera = null;
		}
	}
}
