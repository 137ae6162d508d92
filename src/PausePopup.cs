/*
 * Pause popup that freezes the game. CreatePausePopup opens it only when no other popup is showing
 * and it is not already open. ShowPopup raises OnPopupOpen and sets timeScale to 0; ClosePopup
 * restores timeScale to 1, clears the open flag and raises OnPopupClose with whether the home
 * button switched scenes. When CanSwitchScene is false, the home button is greyed out and
 * disabled.
 */
using System;
using System.Collections.Generic;
using ZenmeNia;
using Game;
using UnityEngine;
using UnityEngine.UI;

public class PausePopup : TallenorGenericPopupBase
{
    public static Action OnPopupOpen;

    public static Action<bool> OnPopupClose;

    public static bool CanSwitchScene = true;

    private bool switchScene;

    [SerializeField]
    private TallenorUINormalButton homeButton;

    private static bool HaveOpen = false;

    private static Dictionary<string, int> bur;

    public static void CreatePausePopup()
    {
        if (!TallenorMainController.isPopupShowing)
        {
            if (HaveOpen)
            {
                return;
            }
            // HaveOpen is reset only in ClosePopup, so every later request is ignored until this
            // popup closes.
            HaveOpen = true;
            TallenorMainController.ShowPopup("Popup/PausePopup", TabTale.IModalMaskType.NonMasked, TallenorAudioID.None);
        }
    }

    protected override void OnButtonClickWithButtonName(string buttonName)
    {
        base.OnButtonClickWithButtonName(buttonName);
        switch (buttonName)
        {
            case "homeBtn":
                if (CanSwitchScene)
                {
                    // switchScene is set before ClosePopup so that OnPopupClose receives true for
                    // a home exit. If CanSwitchScene is false, the button only closes the popup.
                    switchScene = true;
                    TallenorMainController.EnterScene(TallenorSceneID.Map);
                }
                ClosePopup();
                break;
        }
    }

    protected override void Start()
    {
        base.Start();
        if (!CanSwitchScene)
        {
            foreach (Image image in homeButton.gameObject.GetComponentsInChildren<Image>())
            {
                image.color = new Color(0.5f, 0.5f, 0.5f, 1f);
            }
            homeButton.enabled = false;
        }
    }

    protected override void ShowPopup()
    {
        if (OnPopupOpen != null)
        {
            OnPopupOpen();
        }
        Time.timeScale = 0f;
        base.ShowPopup();
    }

    protected override void ClosePopup()
    {
        base.ClosePopup();
        Time.timeScale = 1f;
        HaveOpen = false;
        if (OnPopupClose != null)
        {
            OnPopupClose(switchScene);
        }
    }
}
