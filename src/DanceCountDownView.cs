using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The party's "3, 2, 1" before the dance: shown when it is activated, it counts down totalTime
/// seconds on its text and hides itself.
/// </summary>
public class DanceCountDownView : MonoBehaviour
{
	public float totalTime = 3f;
	[SerializeField] private Text m_CountText;

	void OnEnable()
	{
		StartCoroutine(CountDown());
	}

	IEnumerator CountDown()
	{
		for (int tLeft = Mathf.CeilToInt(totalTime); tLeft > 0; tLeft--) {
			m_CountText.text = tLeft.ToString();
			yield return new WaitForSeconds(1f);
		}
		gameObject.SetActive(false);
	}
}
