using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The countdown before the run: shown, it counts 3, 2, 1, a second each, then hides itself.
/// </summary>
public class CountDownControl : MonoBehaviour
{
    [SerializeField]
    private Text countText;

    [SerializeField]
    private int count = 3;

    private void OnEnable()
    {
        StartCoroutine(Count());
    }

    private IEnumerator Count()
    {
        for (int i = count; i > 0; i--)
        {
            countText.text = i.ToString();
            yield return new WaitForSeconds(1f);
        }
        gameObject.SetActive(false);
    }
}
