using UnityEngine;

/// <summary>
/// A wound (symptom) on the patient that one tool treats: the tool's hit test finds it through its
/// collider, and spray and cotton fade woundObj's renderer.
/// </summary>
public class ClinicSickItemView : MonoBehaviour
{
    public GameClinicItemId itemId;
    public GameObject woundObj;
}
