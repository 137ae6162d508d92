/*
 * Builds configuration records for story dialog popups and handles the back button of a generic
 * popup. TallenorStoryDialogDB is a set of static factories. The General* methods fill a new
 * TallenorStoryDialogDataModel with a prefab path, content texts and fixed screen offsets for a
 * left, right, top or bottom layout. The role methods start from one of those layouts and then
 * override the display name or the text offset. Each factory returns a new model, so a caller can
 * change it without affecting other dialogs, and any field a factory leaves alone keeps the
 * default declared in TallenorStoryDialogDataModel.
 */
using ZenmeNia;
using Game;
using UnityEngine;
using UnityEngine.UI;

public class CommonGenericPopup : TallenorGenericPopupBase {

	public TallenorUINormalButton backButton;

	/// <summary>
	/// Always reports the press as handled. While touch input is disabled, the press is swallowed
	/// without closing anything. Otherwise the popup is closed first, and only then is the click
	/// signal dispatched with backButton as its source.
	/// </summary>
	protected override bool  OnBackButtonPress ()
	{
		if (m_MainController.TouchEnable == false) {
			return true;
		}
		CloseBtnClick ();
		uiButtonClickSignal.Dispatch (backButton);
		return true;
	}
			
}

public static class TallenorStoryDialogDB 
{
	/// <summary>
	/// Layout for a speaker given by a head icon asset path. The model is marked as a UI role and
	/// its name is left empty.
	/// </summary>
	public static TallenorStoryDialogDataModel GeneralLeft(string pHeadPath,string[] pTexts)
	{
		TallenorStoryDialogDataModel tTempModel = new TallenorStoryDialogDataModel ();
		tTempModel.headIconPath = pHeadPath;
		tTempModel.contentTexts = pTexts;
		tTempModel.ItemPerfabType = StoryPerfabType.Left;
		tTempModel.isUIRole = true;
		tTempModel.ItemPerfabPath = "StoryDialogLeft";
		tTempModel.itemRootPosition = new Vector2 (-410f, 140f);
		tTempModel.TextRootPosition = new Vector2 (274f, 135f);
		return tTempModel;
	}

	/// <summary>
	/// Layout for a speaker given by GameRoleID, so isUIRole is false and the name starts as the
	/// enum member name. With isBubble, the bubble prefab is used and only the text Y changes, from
	/// 135 to 310; the item root stays the same.
	/// </summary>
	public static TallenorStoryDialogDataModel GeneralLeft(GameRoleID pRoleId,string[] pTexts, bool isBubble = false)
	{
		TallenorStoryDialogDataModel tTempModel = new TallenorStoryDialogDataModel ();
		tTempModel.gameRoleID = pRoleId;
		tTempModel.contentTexts = pTexts;
		tTempModel.isUIRole = false;
		tTempModel.ItemPerfabType = StoryPerfabType.Left;
		tTempModel.name = pRoleId.ToString();
		// Judge gets a fixed display string and Report gets localized text looked up by key; every
		// other role keeps its enum name.
		if (pRoleId == GameRoleID.Judge) {
			tTempModel.name = "Dave";
		}
		if (pRoleId == GameRoleID.Report)
		{
			tTempModel.name = GameLocalization.Get("txt_name_reporter");
		}
		tTempModel.ItemPerfabPath = isBubble ? "StoryDialogBubbleLeft" : "StoryDialogLeft";
		tTempModel.itemRootPosition = new Vector2 (-410f, 140f);
		tTempModel.TextRootPosition = new Vector2 (274f, isBubble ? 310 : 135f);
		return tTempModel;
	}

	public static TallenorStoryDialogDataModel GeneralRight(string pHeadPath,string[] pTexts)
	{
		TallenorStoryDialogDataModel tTempModel = new TallenorStoryDialogDataModel ();
		tTempModel.headIconPath = pHeadPath;
		tTempModel.contentTexts = pTexts;
		tTempModel.ItemPerfabType = StoryPerfabType.Right;
		tTempModel.ItemPerfabPath = "StoryDialogRight";
		tTempModel.itemRootPosition = new Vector2 (356f, 208f);
		tTempModel.TextRootPosition = new Vector2 (-178f, 55f);
		return tTempModel;
	}

	/// <summary>
	/// Right-side mirror of the role-based GeneralLeft; with isBubble the text Y moves from 55 to
	/// 225.
	/// </summary>
	public static TallenorStoryDialogDataModel GeneralRight(GameRoleID pRoleId,string[] pTexts, bool isBubble = false)
	{
		TallenorStoryDialogDataModel tTempModel = new TallenorStoryDialogDataModel ();
		tTempModel.gameRoleID = pRoleId;
		tTempModel.contentTexts = pTexts;
		tTempModel.isUIRole = false;
		tTempModel.ItemPerfabType = StoryPerfabType.Right;
		tTempModel.name = pRoleId.ToString();
		if (pRoleId == GameRoleID.Judge) {
			tTempModel.name = "Dave";
		}
		if (pRoleId == GameRoleID.Report)
		{
			tTempModel.name = GameLocalization.Get("txt_name_reporter");
		}
		tTempModel.ItemPerfabPath = isBubble ? "StoryDialogBubbleRight" : "StoryDialogRight";
		tTempModel.itemRootPosition = new Vector2 (356f, 208f);
		tTempModel.TextRootPosition = new Vector2 (-178f, isBubble ? 225 : 55);
		return tTempModel;
	}

	/// <summary>
	/// Sets no ItemPerfabType, so that field keeps the enum's default value, and no
	/// TextRootPosition, so it stays at zero.
	/// </summary>
	public static TallenorStoryDialogDataModel GeneralTop(string pHeadPath,string[] pTexts)
	{
		TallenorStoryDialogDataModel tTempModel = new TallenorStoryDialogDataModel ();
		tTempModel.headIconPath = pHeadPath;
		tTempModel.contentTexts = pTexts;
		tTempModel.ItemPerfabPath = "StoryDialogTop";
		tTempModel.itemRootPosition = new Vector3 (-21f, 509f,0f);
		return tTempModel;
	}

	/// <summary>
	/// Only the path, head icon and texts are set; both root positions stay at Vector3.zero and no
	/// type is chosen.
	/// </summary>
	public static TallenorStoryDialogDataModel GeneralBottom(string pHeadPath,string[] pTexts)
	{
		TallenorStoryDialogDataModel tTempModel = new TallenorStoryDialogDataModel ();
		tTempModel.headIconPath = pHeadPath;
		tTempModel.contentTexts = pTexts;
		tTempModel.ItemPerfabPath = "StoryDialogBottom";
		return tTempModel;
	}

	/// <summary>
	/// Every type other than Left, including Top or Bottom if one is passed, gets the GeneralRight
	/// layout.
	/// </summary>
	private static TallenorStoryDialogDataModel RoleData(string pHeadName,StoryPerfabType pType,string[] pTexts)
	{
		TallenorStoryDialogDataModel tTempModel ;
		if (pType == StoryPerfabType.Left) {
			tTempModel = TallenorStoryDialogDB.GeneralLeft (pHeadName, pTexts);
		} else {
			tTempModel = TallenorStoryDialogDB.GeneralRight  (pHeadName, pTexts);
		}
		return tTempModel;
	}

	public static TallenorStoryDialogDataModel CaptainData(StoryPerfabType pType,string[] pTexts)
	{
		TallenorStoryDialogDataModel tTempModel = TallenorStoryDialogDB.RoleData ("StoryCaptain",pType,pTexts);
		tTempModel.name = "Kim";
		return tTempModel;
	}

	public static TallenorStoryDialogDataModel MeanData(StoryPerfabType pType,string[] pTexts)
	{
		TallenorStoryDialogDataModel tTempModel = TallenorStoryDialogDB.RoleData ("StoryMean",pType,pTexts);
		// The text offset is replaced only for an explicit Left or Right. Any other type keeps the
		// GeneralRight offset that RoleData applied.
		if (pType == StoryPerfabType.Left) {
			tTempModel.TextRootPosition = new Vector2 (-65f, 10f);
		} else if (pType == StoryPerfabType.Right) {
			tTempModel.TextRootPosition = new Vector2 (-75f, 35f);
		}
		tTempModel.name = "Harper";
		return tTempModel;
	}

	public static TallenorStoryDialogDataModel JudgeData(StoryPerfabType pType,string[] pTexts)
	{
		TallenorStoryDialogDataModel tTempModel = TallenorStoryDialogDB.RoleData ("StoryJudge",pType,pTexts);
		tTempModel.name = "Judge";
		return tTempModel;
	}

	public static TallenorStoryDialogDataModel IntroDJData(StoryPerfabType pType,string[] pTexts)
	{
		// Built from scratch instead of through RoleData, so there is no head icon, ItemPerfabType
		// keeps its default and TextRootPosition stays at zero.
		TallenorStoryDialogDataModel tTempModel = new TallenorStoryDialogDataModel ();

		if (pType == StoryPerfabType.Left) {
			tTempModel.ItemPerfabPath = "StoryDialogDJLeft";
            tTempModel.itemRootPosition = new Vector3 (89f, 573f, 0f);
		} else {
            tTempModel.ItemPerfabPath = "StoryDialogDJRight";
            tTempModel.itemRootPosition = new Vector3 (-28f, 553f, 0f);
		}

		// The tip shows after 2 seconds and the dialog closes itself after 5. Both are shorter
		// than the model defaults of 4 and 8.
		tTempModel.tipEnable = true;
		tTempModel.tipDelayTime = 2f;
		tTempModel.hasMask = true;
		tTempModel.backEvent = true;
		tTempModel.autoClose = true;
		tTempModel.autoCloseTime = 5f;
		tTempModel.contentTexts = pTexts;
        tTempModel.name = "Presenter";
		return tTempModel;
	}
	/// <summary>
	/// Basketball game captain Data
	/// </summary>
	/// <returns>The data.</returns>
	/// <param name="pType">P type.</param>
	/// <param name="pTexts">P texts.</param>
	public static TallenorStoryDialogDataModel BasketballCaptainData(StoryPerfabType pType,string[] pTexts){
		TallenorStoryDialogDataModel tTempModel = TallenorStoryDialogDB.RoleData ("StoryBasketball",pType,pTexts);
		tTempModel.name = "Liam";
		return tTempModel;
	}

	public static TallenorStoryDialogDataModel CharacterData(StoryPerfabType pType,string[] pTexts)
	{
		// No name override here, so the name stays empty, as the string-based GeneralLeft and
		// GeneralRight leave it.
		return TallenorStoryDialogDB.RoleData ("StoryCharacter",pType,pTexts);
	}

	public static TallenorStoryDialogDataModel KissData(string[] pTexts)
	{
		// Starts from the top layout and then replaces its item position and adds a text position.
		// Only the prefab path, head icon and texts from GeneralTop remain.
		TallenorStoryDialogDataModel tTempModel = TallenorStoryDialogDB.GeneralTop ("StoryKIss",pTexts);
		tTempModel.itemRootPosition = new Vector2 (-340f, 150f);
		tTempModel.TextRootPosition = new Vector2 (60f, 50f);
		return tTempModel;
	}
}

/// <summary>
/// Settings read when a story dialog is shown. Both positions are Vector3, so the Vector2 values
/// the factories assign are widened with z set to 0.
/// </summary>
public class TallenorStoryDialogDataModel
{
	public string ItemPerfabPath;
	public Vector3 itemRootPosition = Vector3.zero;
	public StoryPerfabType ItemPerfabType;
	public Vector3 TextRootPosition = Vector3.zero;
	/// <summary>
	/// The default is one empty string rather than an empty array, so a model whose texts were
	/// never set still has one entry.
	/// </summary>
	public string[] contentTexts = new string[]{ string.Empty };
	public string headIconPath = string.Empty;
	public bool tipEnable;
	public float tipDelayTime = 4f;
	public bool autoClose;
	public float autoCloseTime = 8f;
	public bool canClickMaskClose = true;
	public bool hasMask = true;
	public string name = string.Empty;
	public bool backEvent = true;
	/// <summary>
	/// This default role stays set even on models built from a head icon path, where isUIRole is
	/// true.
	/// </summary>
	public GameRoleID gameRoleID = GameRoleID.Ava;
	public bool canClickDialogClose = true;
	public bool isUIRole = true;
	public bool buttonEnable;
	public TallenorStoryDialogDataModel(){
	}
}
