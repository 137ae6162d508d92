using UnityEngine;

/// <summary>
/// The nose strip step's hint: a guide that shows until the player starts on the strip.
/// </summary>
public class SpaNosestripControl : MonoBehaviour
{
	[SerializeField]
	private GameObject m_Guide;

	public void StopsGuide ()
	{
		m_Guide.SetActive (false);
	}
}
