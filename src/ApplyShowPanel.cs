/*
 * Fits a camera's viewport to a centred rectangle 10% larger than a UI element, measured against
 * the parent canvas's size, which Start reads once before applying.
 */
using UnityEngine;
using TabTale;

public class ApplyShowPanel : MonoBehaviour
{
    [SerializeField] private RectTransform applySize;
    [SerializeField] private Camera renderCamera;
    private Vector2 ScreenSize;

    private void Start()
    {
        ScreenSize = this.gameObject.GetComponentInParent<Canvas>().transform.GetComponent<RectTransform>().GetSize();
        ApplaySize();
    }

    private void ApplaySize()
    {
        if (applySize == null || renderCamera == null)
        {
            return;
        }

        float width = applySize.GetSize().x * 1.1f;
        float height = applySize.GetSize().y * 1.1f;


        Rect tempRect = new Rect();
        // Viewport values are fractions of the screen: with a 1000-wide canvas and a 500-wide
        // element, width is 550, so x = 450/2000 = 0.225 and width = 0.55, which centres the rect.
        tempRect.x = (ScreenSize.x - width) / (2 * ScreenSize.x);
        tempRect.y = (ScreenSize.y - height) / (2 * ScreenSize.y);
        tempRect.width = width / ScreenSize.x;
        tempRect.height = height / ScreenSize.y;
        renderCamera.rect = tempRect;
    }
}
