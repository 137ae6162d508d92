/*
 * Builds and drives the spa-scene character and the paint layers on its head. Init must be called
 * first: it caches SpaData, creates a temporary role without its hat, hair, jacket and upper
 * layers, and adds a towel. It also swaps the head material to a spa shader, builds a main and a
 * detail paint kit, and stamps the pimple and category layers. The Init* methods then switch a kit
 * between painting and erasing with one shared round brush for each step. The pimple lists and
 * guides record and show which spots the player has already treated.
 */
using UnityEngine;
using TabTale;
using System.Collections.Generic;
using Game;
using ZenmeNia;

public class SpaCharacterControl : GameView
{

	private TallenorRoleEntity role;
	private SpaData m_SpaData;
	private TallenorMakeupBrush m_RoundBrush;
	[HideInInspector]
	public CCCharacterAnimation spaAnimtion;

	/// <summary>
	/// Categories completed so far, filled without duplicates by SpaCategoryControl.SetNext;
	/// recreated empty on each Init.
	/// </summary>
	public List<SpaCategory> finishList;
	/// <summary>
	/// Paints separate canvas layers on the head renderer; the layer is selected per category
	/// through GetPaintLayer.
	/// </summary>
	private TallenorMakeupPaintKit m_MainPaintKit;
	/// <summary>
	/// Paints into the head material's _DetailTex1 at 512x512 and is reset by SpaCategoryControl on
	/// every category change.
	/// </summary>
	private TallenorMakeupPaintKit m_DetailPaintKit;

	private MeshCollider m_HeadCollider;

	private Mesh mesh;

	[Inject]
	public TallenorRoleControl roleControl{ get; set; }

	[Inject]
	public GameGlobalData gameGlobalData{ get; set;}

	[Inject]
	public ShapingRoleData shapingRoleData{ get; set;}

	[SerializeField]
	private SpaGuide m_PimpleGuide;
	[SerializeField]
	private SpaGuide m_PouchGuide;

	public TallenorRoleEntity Character {
		get {
			return role;
		}
	}

	/// <summary>
	/// SpaData is cached before InitCharacter because that method plays animations taken from it.
	/// The brush texture is wrapped in the round brush shared by every Init* method and then
	/// unloaded.
	/// </summary>
	public void Init (string name, GameRoleID roleID)
	{
		m_SpaData = SpaData.Instance;
		finishList = new List<SpaCategory> ();
		InitCharacter (name, roleID);
		Texture2D brush = Resources.Load<Texture2D> ("brush/brush");
		m_RoundBrush = new TallenorMakeupBrush (brush);
		Resources.UnloadAsset (brush);
	}
    
    
    private Vector3 localPosition = new Vector3(0.0f, -0.02f, 0.0f);
	private Vector3 oriEulerAngles = new Vector3 (0, 0, 0);

	private void InitCharacter (string charName, GameRoleID roleID)
	{
	  // The role is created from the first entry in MainRoleNames; the passed roleID is applied
	  // afterwards through SetRoleData.
	  var defaultMainRole = gameGlobalData.MainRoleNames[0];
	  role = roleControl.CreateTempRole(gameGlobalData.GetRoleConfigID (defaultMainRole.First), defaultMainRole.Second, null, false);
                shapingRoleData.HideFlag (role);
				
                
                // Turns off the hat, hair, jacket and both top cover layers, then adds the towel
                // item.
                role.Dress.SetDressItemsActiveByCategory("hat", false);
                role.Dress.SetDressItemsActiveByCategory("hair", false);
                role.Dress.SetDressItemsActiveByCategory("jacket", false);

                role.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Top_Coat, false);
                role.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Top_Underwear, false);
                role.Dress.AddDressItem("towel");
        
        shapingRoleData.SetRoleData (role, roleID, false);
		role.transform.SetParent (transform);
		role.transform.localPosition = localPosition;
		role.transform.localEulerAngles = new Vector3 (0, 0, 0);
		role.Shadow.gameObject.SetActive (false);

		// This capsule collider stays disabled; face hits are tested against the head MeshCollider
		// instead.
		CapsuleCollider collider = role.gameObject.AddComponent<CapsuleCollider> ();
		collider.enabled = false;
		Material mat = role.Body.GetRenderer (TallenorRoleRendererID.Head).material;
		// _DetailTex2 is cleared and _DetailTex1Factor set to 1; _DetailTex1 is the texture
		// m_DetailPaintKit later paints into.
		mat.shader = Shader.Find ("CUSTOM/Surface/Rim Wrapped Light Detail (3 Layer) SPA");
		mat.SetTexture ("_DetailTex2", null);
		mat.SetFloat ("_DetailTex1Factor", 1);
		spaAnimtion = TallenorLoad.GetOrAddComponent<CCCharacterAnimation> (role.gameObject);
		spaAnimtion.SetAnimationData (new SpaAnimationData ());
		spaAnimtion.SetAnimatorController ("SpaCharacterController");
		spaAnimtion.Play (m_SpaData.CA_Spa_Standby);
         Debug.LogError("Spa已播");

		spaAnimtion.SetAutoSwithEnable (true);
		// Pouch and concealer progress are cleared whenever a character is built.
		SpaData.Instance.m_PouchData.Clear ();
		SpaData.Instance.m_ConcealerData.Clear ();
		InitSpaPaintTextures (role);
	}

	/// <summary>
	/// Empties both pimple lists, so the next guide shows every icon.
	/// </summary>
	public void InitPimpleData ()
	{
		m_PimpleSwabData.Clear ();
		m_PimpleData.Clear ();
	}

	/// <summary>
	/// Indices recorded by AddPimpleSwab and AddPimple; the Add methods do not check for
	/// duplicates, which only hide the same guide icon again.
	/// </summary>
	[HideInInspector]
	public List<int> m_PimpleSwabData = new List<int> ();
	[HideInInspector]
	public List<int> m_PimpleData = new List<int> ();

	public void AddPimple (int index)
	{
		m_PimpleData.Add (index);
	}

	public void AddPimpleSwab (int index)
	{
		m_PimpleSwabData.Add (index);
	}

	public bool ContainsPimpleSwab (int index)
	{
		return m_PimpleSwabData.Contains (index);
	}

	public bool ContainsPimpleZhen (int index)
	{
		return m_PimpleData.Contains (index);
	}

	public TallenorMakeupPaintKit MainPaintKit {
		get {
			return m_MainPaintKit;
		}
	}

	public TallenorMakeupPaintKit DetailPaintKit
	{
		get
		{
			return m_DetailPaintKit;
		}
	}

	public MeshCollider HeadCollider {
		get {
			return m_HeadCollider;
		}
	}

	/// <summary>
	/// The pimple layers are stamped before the category layers, each on its own canvas layer. The
	/// head collider is baked from the skinned mesh sampled at the open-eyes pose. Baking happens
	/// only when no MeshCollider exists yet, and Standby is replayed afterwards.
	/// </summary>
	private void InitSpaPaintTextures (TallenorRoleEntity role)
	{
		GameObject skin = role.Body.GetRenderer (TallenorRoleRendererID.Head).gameObject;
		SkinnedMeshRenderer retRenderer = skin.GetComponentInChildren<SkinnedMeshRenderer> ();
		// The fill colour has alpha 0, so the detail layer starts transparent.
		m_DetailPaintKit = new TallenorMakeupPaintKit (retRenderer.material, "_DetailTex1", 512, 512, new Color (1, 1, 1, 0));
		m_MainPaintKit = new TallenorMakeupPaintKit (retRenderer.gameObject, null);
		m_MainPaintKit.IsEraseMode = false;
		m_MainPaintKit.CurrentPaintMask = new TallenorMakeupMask (Texture2D.whiteTexture);
		PaintPimples ();
		PaintSpaTextures (SpaCategory.Cleanser);
		PaintSpaTextures (SpaCategory.Mask);
		PaintSpaTextures (SpaCategory.Nosestrip);
		PaintSpaTextures (SpaCategory.Steam);
		PaintSpaTextures (SpaCategory.Pouch);
		PaintSpaTextures (SpaCategory.Concealer);
		MeshCollider collider = retRenderer.GetComponent<MeshCollider>();
		if (collider == null)
		{
			collider = retRenderer.gameObject.AddComponent<MeshCollider>();
			role.Animation.animator.Sample(0, SpaData.Instance.CA_Spa_OpenEyes.AnimName,false);
			mesh = new Mesh ();
			retRenderer.BakeMesh (mesh);
			collider.sharedMesh = mesh;
		}
		m_HeadCollider = collider;
		spaAnimtion.Play (m_SpaData.CA_Spa_Standby);
	}

	/// <summary>
	/// Frees the mesh baked for the head collider.
	/// </summary>
	private void OnDisable ()
	{
		Destroy (mesh);
	}

	/// <summary>
	/// Stamps a 16x16 texture at every m_PimplePos point on the Pimple layer, then repeats with a
	/// second texture on the PimpleSwab layer, so both layers hold a mark at the same positions.
	/// PaintEnd after each stamp closes each stroke separately.
	/// </summary>
	private void PaintPimples ()
	{
		string pimpleTexName = "Spa/pimple_001";
		Texture2D pimple = Resources.Load (pimpleTexName, typeof(Texture)) as Texture2D;
		m_MainPaintKit.SetCurrentCanvasLayer (SpaCategory.Pimple.GetPaintLayer ());
		m_MainPaintKit.CurrentBrush = new TallenorMakeupBrush (pimple);
		m_MainPaintKit.CurrentPattern = new TallenorMakeupPattern (pimple, TallenorMakeupPattern.FillMode.BrushArea);
		m_MainPaintKit.CurrentBrush.Size = new Vector2 (16, 16);
		int count = m_SpaData.m_PimplePos.Length;
		for (int i = 0; i < count; i++) {
			m_MainPaintKit.Paint (m_SpaData.m_PimplePos [i]);
			m_MainPaintKit.PaintEnd ();
		}
		Resources.UnloadAsset (pimple);

		pimpleTexName = "Spa/pimple_002";
		pimple = Resources.Load (pimpleTexName, typeof(Texture)) as Texture2D;
		m_MainPaintKit.SetCurrentCanvasLayer (SpaCategory.PimpleSwab.GetPaintLayer ());
		m_MainPaintKit.CurrentBrush = new TallenorMakeupBrush (pimple);
		m_MainPaintKit.CurrentPattern = new TallenorMakeupPattern (pimple, TallenorMakeupPattern.FillMode.BrushArea);
		m_MainPaintKit.CurrentBrush.Size = new Vector2 (16, 16);
		count = m_SpaData.m_PimplePos.Length;
		for (int i = 0; i < count; i++) {
			m_MainPaintKit.Paint (m_SpaData.m_PimplePos [i]);
			m_MainPaintKit.PaintEnd ();
		}
		Resources.UnloadAsset (pimple);
		pimple = null;
	}

	/// <summary>
	/// Fills a whole layer with the category's mask texture: a CanvasArea pattern and a brush twice
	/// the screen width are stamped once at (0.5, 0.5). It reuses whatever brush is current (during
	/// setup, the second pimple brush) and only changes that brush's size.
	/// </summary>
	private void PaintSpaTextures (SpaCategory category)
	{
		Texture2D mask = Resources.Load (category.GetMaskName (), typeof(Texture)) as Texture2D;
		m_MainPaintKit.SetCurrentCanvasLayer (category.GetPaintLayer ());
		m_MainPaintKit.CurrentPattern = new TallenorMakeupPattern (mask, TallenorMakeupPattern.FillMode.CanvasArea);
		m_MainPaintKit.CurrentBrush.SetSize (Screen.width * 2);
		m_MainPaintKit.Paint (new Vector2 (0.5f, 0.5f));
		m_MainPaintKit.PaintEnd ();
		Resources.UnloadAsset (mask);
	}

	/// <summary>
	/// Cleanser and Mask paint on the detail kit with the round brush and a white mask; the main
	/// kit's erase mode is left as it is.
	/// </summary>
	public void InitCleaner ()
	{
		m_DetailPaintKit.CurrentPaintMask = new TallenorMakeupMask (Texture2D.whiteTexture);
		m_DetailPaintKit.CurrentBrush = m_RoundBrush;
	}

	/// <summary>
	/// Pimple, Concealer and Pouch put the main kit into erase mode with the round brush at 32.
	/// InitPimple selects no layer, so it erases whichever layer is current. The brush is one
	/// shared instance, so this size also applies when the detail kit uses it.
	/// </summary>
	public void InitPimple ()
	{
		m_MainPaintKit.IsEraseMode = true;
		m_MainPaintKit.CurrentPaintMask = new TallenorMakeupMask (Texture2D.whiteTexture);
		m_MainPaintKit.CurrentBrush = m_RoundBrush;
		m_MainPaintKit.CurrentBrush.Size = new Vector2 (32, 32);
	}

	public void InitConcealer ()
	{
		m_MainPaintKit.IsEraseMode = true;
		m_MainPaintKit.SetCurrentCanvasLayer (SpaCategory.Concealer.GetPaintLayer ());
		m_MainPaintKit.CurrentBrush = m_RoundBrush;
		m_MainPaintKit.CurrentBrush.SetSize (32);
	}

	public void InitPouch ()
	{
		m_MainPaintKit.IsEraseMode = true;
		m_MainPaintKit.SetCurrentCanvasLayer (SpaCategory.Pouch.GetPaintLayer ());
		m_MainPaintKit.CurrentBrush = m_RoundBrush;
		m_MainPaintKit.CurrentBrush.Size = new Vector2 (32, 32);
	}

	/// <summary>
	/// InitState shows every icon, then hides those listed for the category. Any other category
	/// just reactivates the guide in its previous state.
	/// </summary>
	public void ShowPimpleGuide (SpaCategory category)
	{
		if (category == SpaCategory.Pimple) {
			m_PimpleGuide.InitState (m_PimpleData);
		} else if (category == SpaCategory.PimpleSwab) {
			m_PimpleGuide.InitState (m_PimpleSwabData);
		}
		m_PimpleGuide.gameObject.SetActive (true);
	}

	public void HidePimpleGuide ()
	{
		m_PimpleGuide.gameObject.SetActive (false);
	}

	public void ShowPouchGuide ()
	{
		m_PouchGuide.InitState (m_SpaData.m_PouchData.m_FinishedData);
		m_PouchGuide.gameObject.SetActive (true);
	}

	public void HidePouchGuide ()
	{
		m_PouchGuide.gameObject.SetActive (false);
	}

	/// <summary>
	/// Selects the category's layer and resets it; that layer stays current afterwards.
	/// </summary>
	public void EraseTextures (SpaCategory category)
	{
		m_MainPaintKit.SetCurrentCanvasLayer (category.GetPaintLayer ());
		m_MainPaintKit.ResetCurrentLayer ();
	}

	/// <summary>
	/// The result comes from the CCCollider test against the main camera; the raycast hit is only
	/// used to draw a red debug line for one second.
	/// </summary>
	public bool IsTouchFace (Vector3 screenPos)
	{
		RaycastHit hit = m_HeadCollider.GetColliderHit (screenPos);
		Debug.DrawLine (Camera.main.transform.position, hit.point, Color.red, 1);
		return CCCollider.IsTouchCollider (Camera.main, m_HeadCollider, screenPos);
	}

	public void PlayFaceEffect ()
	{
		GameObject effect = TallenorLoad.Instantiate ("particle_spa_face", transform.parent.transform, TallenorLoad.TransStayOption.Non);
		effect.transform.localPosition = new Vector3 (-0.007f, 1.0724f, 0.1133f);
		effect.transform.localEulerAngles = new Vector3 (0f, 1.0f, 0f);
		TallenorAudio.PlaySound (TallenorAudioID.Button_Click_15);
	}

	/// <summary>
	/// Tweens the role back to zero rotation over 0.3 s, undoing any drag rotation.
	/// </summary>
	public void FaceToCamera ()
	{
		CCAction.RotateTo (role.gameObject, new Vector3 (0, 0, 0), 0.3f, LeanTweenType.linear);
	}

	private bool IsEyeOpen = true;

	/// <summary>
	/// Auto switching is always updated, but an eye animation plays only when the request differs
	/// from IsEyeOpen; calling this with true twice plays OpenEyes at most once.
	/// </summary>
	public void SetEyeOpenEnable (bool enable)
	{
		spaAnimtion.SetAutoSwithEnable (enable);
		if (IsEyeOpen == enable) {
			return;
		}
		IsEyeOpen = enable;
		if (enable) {
			spaAnimtion.Play (m_SpaData.CA_Spa_OpenEyes);
		} else {
			spaAnimtion.Play (m_SpaData.CA_Spa_CloseEyes);
		}
	}

	/// <summary>
	/// Cleans the textures of both paint kits.
	/// </summary>
	public void Clear(){
		m_MainPaintKit.CleanTexture();
		m_DetailPaintKit.CleanTexture();
	}
}
