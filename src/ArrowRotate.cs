/*
 * Swings this object from one local rotation to another while fading an image in, and starts a new
 * cycle each time timeDuration has passed. It counts cycles in pairs and deactivates the object
 * once the limit is reached. When resetOnEnable is set, OnEnable resets the count.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArrowRotate : MonoBehaviour
{
    public Image targetImage;
    private float timeCount;
    public Vector3 fromAngel = Vector3.zero;
    public Vector3 toAngel = Vector3.zero;

    /// <summary>
    /// 切换方向次数，小于1时，永久进行
    /// </summary>
    public int moveNum = 3;
    private int curMoveNum;
    public float timeDuration = 1f;

    public bool resetOnEnable = true;

    /// <summary>
    /// 一个周期结束后 是否自动停止
    /// </summary>
    public bool stopAfterADuration;

    private bool changePos = true;

    void Update()
    {
        // A moveNum below 1 means no limit; otherwise cycles run until curMoveNum reaches moveNum.
        if (moveNum < 1 || curMoveNum < moveNum)
        {
            if (timeCount < Time.time)
            {
                timeCount = Time.time + timeDuration;

                transform.localEulerAngles = fromAngel;
                LeanTween.rotateLocal(gameObject, toAngel, timeDuration);

                Color _tColor = targetImage.color;
                _tColor.a = 0f;
                targetImage.color = _tColor;
                _tColor.a = 1f;

                // The image starts each cycle fully transparent and fades to opaque. StopEffect
                // runs at the end of the fade.
                LeanTween.color(targetImage.GetComponent<RectTransform>(), _tColor, timeDuration).setOnComplete(StopEffect);
              
                // curMoveNum rises only on every other cycle. With moveNum 3 the counts go
                // 1,1,2,2,3, so the object turns off as the fifth cycle begins.
                if (changePos)
                {
                    curMoveNum++;
                }
                changePos = !changePos;

                if (moveNum >= 1 && curMoveNum >= moveNum)
                {
                    gameObject.SetActive(false);
                }
            }
        }
    }

    void OnEnable()
    {
        if (!resetOnEnable)
        {
            return;
        }
        Color _tColor = targetImage.color;
        _tColor.a = 0f;
        targetImage.color = _tColor;

        transform.localEulerAngles = fromAngel;
        changePos = true;
        curMoveNum = 0;
        timeCount = 0;
        // Each reset clears stopAfterADuration, so it has to be set again after enabling for
        // StopEffect to deactivate the object.
        stopAfterADuration = false;
    }

    void StopEffect()
    {
        if (stopAfterADuration)
        {
            gameObject.SetActive(false);
        }
    }
}
