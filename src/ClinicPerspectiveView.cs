using UnityEngine;
using ZenmeNia;

/// <summary>
/// The picture that the X-ray (Perspective) shows when it reaches its place on the patient: the
/// X-ray is then done, and its tool ticks once the patient's clip is over.
/// </summary>
public class ClinicPerspectiveView : MonoBehaviour, IDragItemAnim
{
	public void Play ()
	{
		TallenorRoot.GetInstance<TallenorClinicData> ().SetClinicItemState (GameClinicItemId.Perspective, true);
	}
}
