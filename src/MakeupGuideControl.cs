using UnityEngine;

/// <summary>
/// The finger that shows where a make-up item goes; it stops once the face is painted.
/// </summary>
public class MakeupGuideControl : MonoBehaviour
{
    [SerializeField] GameObject m_Finger;

    public void StopFinger()
    {
        m_Finger.SetActive(false);
    }
}
