using UnityEngine;

/// <summary>
/// The spa's tool plate; its nozzle is the tool of the current step.
/// </summary>
public class SpaPlateControl : MonoBehaviour
{
	public GameSpaNozzleItemView nozzle;

	/// <summary>Puts the plate's tool away (the tray takes its place, or the spa is over).</summary>
	public void Hide ()
	{
		nozzle.Hide (null);
	}
}
