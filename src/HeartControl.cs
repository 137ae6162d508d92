using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;

/// <summary>
/// On the contacts popup: after a call, a burst of hearts rises from the popup's centre and fades.
/// </summary>
public class HeartControl : MonoBehaviour
{
	/// <summary>
	/// Sends between pMin and pMax hearts (both included) up for the boy pRole.
	/// </summary>
	public void FlyHeart(ContactRoleData pRole, int pMin, int pMax)
	{
		int tCount = Random.Range(pMin, pMax + 1);
		for (int i = 0; i < tCount; i++) {
			GameObject tHeart = new GameObject("FlyHeart_" + pRole.name);
			tHeart.transform.SetParent(transform, false);
			TallenorSprite.SetSprite(tHeart.AddComponent<Image>(), "ico_heart");
			tHeart.transform.localPosition = new Vector3(Random.Range(-200f, 200f), 0, 0);
			LeanTween.moveLocalY(tHeart, Random.Range(300f, 600f), 1f + 0.1f * i).setDestroyOnComplete(true);
		}
	}
}
