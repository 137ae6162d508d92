using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Game;
using ZenmeNia;

/// <summary>
/// A building on the map. A tap plays the click sound and hands the building to the map (onButtonClick), which
/// decides whether and how its scene (m_SceneID) is entered. None marks a building without a scene.
/// </summary>
public class MapHouseButton : MonoBehaviour, IPointerClickHandler
{
    public TallenorSceneID m_SceneID = TallenorSceneID.None;

    public Action<MapHouseButton> onButtonClick;

    public void OnPointerClick(PointerEventData eventData)
    {
        TallenorAudio.PlaySound(TallenorAudioID.Button_Click_01);
        if (onButtonClick != null)
        {
            onButtonClick(this);
        }
    }
}
