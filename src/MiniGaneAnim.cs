/*
 * Pops a panel from zero scale up to scaleRatio. Over the same time, the food camera zooms from
 * cameraScaleRatio times its field of view back to the original. OnAnimOver is raised when the
 * scale tween ends.
 */
using UnityEngine;
using Random = UnityEngine.Random;
using ZenmeNia;
using strange.extensions.signal.api;
using strange.extensions.signal.impl;
using UnityEngine.Events;

public class MiniGaneAnim : MonoBehaviour
{
    [SerializeField] private GameObject scalePanel;

    [SerializeField] private Camera foodCamera;

    public UnityEvent OnAnimOver;

    [SerializeField] private float cameraScaleRatio=3;
    
    public void PopupShow(float scaleRatio,float time)
    {
        scalePanel.transform.localScale = Vector3.zero;
        float sourceFieldOfView = foodCamera.fieldOfView;
        // For example, a 40° view with the default ratio 3 starts at 120° and tweens back to 40°.
        float maxFieldOfView = sourceFieldOfView*cameraScaleRatio;
        foodCamera.fieldOfView = maxFieldOfView;
        LeanTween.value(gameObject, v =>
        {
            foodCamera.fieldOfView = v;
        }, maxFieldOfView, sourceFieldOfView, time);
      LeanTween.scale(scalePanel, Vector3.one * scaleRatio, time).setOnComplete(() =>
      {
          OnAnimOver.Invoke();
      });
    }

}
