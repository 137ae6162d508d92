/*
 * Popup for renaming the current role. Start seeds the label and input field from the saved role
 * name. Update mirrors the typed text in upper case into the label each frame. On Save, the label
 * text becomes the role name, is saved, is broadcast by signal, and the popup closes.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;
using ZenmeNia;

public class ShapingNamePopup : TallenorGenericPopupBase {
    [SerializeField]
    Text m_Text;
    [SerializeField]
    InputField m_InputField;
    [SerializeField]
    Image conformButton;
    [SerializeField]
    Image conformButton_gray;
	[Inject]
	public ShapingNameChangeSignal shapingNameChangeSignal { get; set; }
    [Inject]
    public GameGlobalData globalData { get; set; }
	//TallenorROOT Method
	protected override void Start () {
		base.Start();
        m_Text.text = globalData.curRoleInfos.name;
        m_InputField.text = globalData.curRoleInfos.name;
	}
	protected override void OnButtonClickWithButtonId (TallenorUIButtonID buttonID) {
		switch (buttonID) {
            case TallenorUIButtonID.Popup_Save: //ApplyBtnClick
                // Reads the label rather than the input, so the saved name is the upper-case copy
                // from Update.
                string newName = m_Text.text;
                globalData.curRoleInfos.name = newName;
                globalData.SaveRoleInfos();
				shapingNameChangeSignal.Dispatch(newName);
				CloseBtnClick();
				break;
		default:
			base.OnButtonClickWithButtonId(buttonID);
			break;
		}
	}

    void Update () {
        m_Text.text = m_InputField.text.ToUpper();

        // Moves the popup up 70 units while typing and back when focus leaves.
        if (m_InputField.isFocused) {
            m_ScaleParent.transform.localPosition = new Vector3(0, 70, 0);
        } else {
            m_ScaleParent.transform.localPosition = Vector3.zero;
        }

        //change button

        if (m_InputField.text.Length.Equals(0))
        {
            conformButton.gameObject.SetActive(false);
            conformButton_gray.gameObject.SetActive(true);
        }
        else {
            conformButton.gameObject.SetActive(true);
            conformButton_gray.gameObject.SetActive(false);
        }
    }
}
