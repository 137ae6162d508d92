/*
 * Loops a guide arrow while the object is enabled. Each cycle snaps to positionRange.From, shows
 * the image and tweens linearly to To over _time seconds, then hides the image for half a second.
 * Timing uses realtimeSinceStartup and the tween ignores time scale, so the arrow keeps moving
 * even when timeScale is 0.
 */
using System.Collections;
using ZenmeNia;
using UnityEngine;
using UnityEngine.UI;

public class GuideArrowAnim : MonoBehaviour
{
    [SerializeField]
    private float _time;

    private Image _renderer;

    private Coroutine arrowAnim;

    [Header("Tween Range")]
    public TallenorVector3Range positionRange = new TallenorVector3Range(Vector3.zero, Vector3.one);

    private bool ignoreTimeScale = true;

    private void Awake()
    {
        _renderer = GetComponent<Image>();
    }

    private void OnEnable()
    {
        ControlGuide(true);
    }

    private void OnDisable()
    {
        ControlGuide(false);
    }

    private void ControlGuide(bool show)
    {
        if (!show)
        {
            if (arrowAnim != null)
            {
                StopCoroutine(arrowAnim);
                arrowAnim = null;
                // Cancelling the object's tweens stops a half-finished move from carrying on after
                // disable.
                LeanTween.cancel(gameObject);
            }
        }
        else
        {
            // Stopping any earlier loop first means that re-enabling never leaves two loops
            // running.
            if (arrowAnim != null)
            {
                StopCoroutine(arrowAnim);
                arrowAnim = null;
            }
            arrowAnim = StartCoroutine(Anim());
        }
    }

    private IEnumerator Anim()
    {
        while (true)
        {
            transform.localPosition = positionRange.From;
            _renderer.enabled = true;
            LeanTween.moveLocal(gameObject, positionRange.To, _time).setEase(LeanTweenType.linear).setIgnoreTimeScale(ignoreTimeScale);
            float current = Time.realtimeSinceStartup;
            while (Time.realtimeSinceStartup < current + _time)
            {
                yield return new WaitForEndOfFrame();
            }
            _renderer.enabled = false;
            current = Time.realtimeSinceStartup;
            while (Time.realtimeSinceStartup < current + 0.5f)
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }
}
