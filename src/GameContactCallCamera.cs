using UnityEngine;

/// <summary>
/// The rig of a phone call ("ContactRoleCamera"): one camera films the girl, one the boy, each into
/// the RawImage of its side of the call.
/// </summary>
public class GameContactCallCamera : MonoBehaviour
{
	public Camera girlCamera;
	public Camera boyCamera;
}
