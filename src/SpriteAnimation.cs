/*
 * Loops m_Sprites on this object's Image while enabled. Playback starts at StartFarme and advances
 * one frame every timeDuration seconds, wrapping to frame 0 after the last.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SpriteAnimation : MonoBehaviour
{
    public Sprite[] m_Sprites;
    [SerializeField]
    private int StartFarme;
    public float timeDuration = 0.1f;

    private void OnEnable()
    {
        StartCoroutine(play());
    }

    IEnumerator play()
    {
        int index = StartFarme;
        // A StartFarme at or past the array length skips the loop, so nothing is shown.
        while (index < m_Sprites.Length)
        {
            transform.GetComponent<Image>().sprite = m_Sprites[index];
            index++;
            yield return new WaitForSeconds(timeDuration);
            // Once playback enters this loop, resetting to 0 here keeps the while condition true,
            // so it ends only when the coroutine is stopped.
            if (index >= m_Sprites.Length)
            {
                index = 0;
            }
        }
    }
}
