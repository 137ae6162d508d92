using UnityEngine;
using ZenmeNia;

/// <summary>
/// The party's dancers: the girl and the boy she invited (the contacts' chosen boy) dance together
/// once the dance begins.
/// </summary>
public class DanceCharacterController : MonoBehaviour
{
	private TallenorRoleEntity mBoy;

	private TallenorRoleControl roleControl
	{
		get { return TallenorRoot.GetInstance<TallenorRoleControl>(); }
	}

	/// <summary>
	/// The chosen boy, beside the girl, waiting for the dance.
	/// </summary>
	public void CreateNPC()
	{
		string tBoy = GameContactData.Instance.curRoleData.name.ToString();
		if (mBoy != null) {
			if (mBoy.name == tBoy) {
				return;
			}
			Destroy(mBoy.gameObject);
		}
		mBoy = roleControl.CreateTempRole(tBoy, tBoy, transform, false);
		mBoy.transform.localPosition = new Vector3(0.8f, 0f, 0f);
		mBoy.gameObject.SetActive(false);
	}

	/// <summary>
	/// The dance is about to start: the boy the popup settled on takes his place.
	/// </summary>
	public void Init()
	{
		CreateNPC();
		mBoy.gameObject.SetActive(true);
		roleControl.CurRole.gameObject.SetActive(true);
		roleControl.CurRole.Animation.SetAnimatorController("DanceAnim");
		mBoy.Animation.SetAnimatorController("DanceAnim");
	}

	public void StartPlayCharaterAnimation()
	{
		roleControl.CurRole.Animation.Play("Dance");
		mBoy.Animation.Play("Dance");
	}
}
