/*
 * Shows at most one of four directional guides. ShowGuide hides them all, then activates the one
 * matching the GuideType: Jump maps to the up guide and Slide to the down guide. All guides start
 * hidden in Start.
 */
using UnityEngine;

public class GuideUIControl : MonoBehaviour
{
    [SerializeField]
    private GameObject LeftGuide;

    [SerializeField]
    private GameObject RightGuide;

    [SerializeField]
    private GameObject UpGuide;

    [SerializeField]
    private GameObject DownGuide;

    private void Start()
    {
        ControlAllGuide(false);
    }

    public void ControlAllGuide(bool show)
    {
        LeftGuide.SetActive(show);
        RightGuide.SetActive(show);
        UpGuide.SetActive(show);
        DownGuide.SetActive(show);
    }

    public void ShowGuide(GuideType type)
    {
        ControlAllGuide(false);
        // A type with no case here leaves every guide hidden.
        switch (type)
        {
            case GuideType.Left:
                LeftGuide.SetActive(true);
                break;
            case GuideType.Right:
                RightGuide.SetActive(true);
                break;
            case GuideType.Jump:
                UpGuide.SetActive(true);
                break;
            case GuideType.Slide:
                DownGuide.SetActive(true);
                break;
        }
    }
}
