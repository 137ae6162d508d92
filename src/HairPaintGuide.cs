using UnityEngine;

/// <summary>
/// The hint that shows where to paint the hair once a colour is picked.
/// </summary>
public class HairPaintGuide : MonoBehaviour
{
    [SerializeField] GameObject m_Guide;

    public void PlayGuide()
    {
        m_Guide.SetActive(true);
    }

    public void HideGuide()
    {
        m_Guide.SetActive(false);
    }
}
