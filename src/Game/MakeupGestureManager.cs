/*
 * Drives a looping hand hint that points from the item list toward the face area of the chosen
 * makeup category. A category button sets the target and starts the hint after a delay. A finger
 * down stops it, and a finger up restarts it and, three seconds later, moves the hand to the item
 * button nearest this object in y.
 */
using UnityEngine;
using System.Collections;
using ZenmeNia;
using System.Collections.Generic;
using TabTale;

namespace Game
{
public class MakeupGestureManager : GameView 
{
    [SerializeField]
    private MakeupGestureMove makeupGestureMove;
    [SerializeField]
    private Transform m_EyeBrowPos;
    [SerializeField]
    private Transform m_EyePos;
    [SerializeField]
    private Transform m_LipPos;
    [SerializeField]
    private Transform m_CheekPos;
    [SerializeField]
    private Transform m_PaintPos;
    private TallenorMakeupCategory category;
    private List<MakeupItemButton> itemDataList;

    [Inject]
    public DownEventSignal m_DownSingal { get; set; }
    [Inject]
    public UpEventSignal m_UpEventSingal { get; set; }
    protected override void AddListeners ()
    {
        base.AddListeners ();
    }
    
    protected override void RemoveListeners () 
    {
        base.RemoveListeners ();
    }

    private void getMakeupCategoryButton(MakeupCategoryButton pButton)
    {
        category = pButton.CategoryData.Category;
        InitTargetPosition(category);
        // Passing true delays the hint's first pass by five seconds.
        makeupGestureMove.StartGesture(true);
    }

    private void OnSceneDown(FingerDownEvent downEvent)
    {
        makeupGestureMove.stop();
    }

    private void OnSceneUP(FingerUpEvent upEvent)
    {

        StartCoroutine(StartKeepTime());
    }

    /// <summary>
    /// StartGesture(true) makes the loop wait five seconds before recording its origin, so the hand
    /// placed here at three seconds becomes the point the loop starts from.
    /// </summary>
    IEnumerator StartKeepTime()
    {
        makeupGestureMove.StartGesture(true);
        yield return new WaitForSeconds(3F);
       ( makeupGestureMove.transform).position = InitStartPosition().position;
    }

    private void InitTargetPosition(TallenorMakeupCategory _category)
    {
        Debug.LogError(_category.ToString());
        // Categories not listed keep the previous m_ToPos; the four eye-related categories share
        // one target, and both lip categories share another.
        switch(_category)
        {

            case TallenorMakeupCategory.Eyebrow:makeupGestureMove.m_ToPos = m_EyeBrowPos.position;
                     break;
            case TallenorMakeupCategory.Eyecolor:
            case TallenorMakeupCategory.Eyelash:
            case TallenorMakeupCategory.Eyeline:
            case TallenorMakeupCategory.Eyeshadow: 
                     makeupGestureMove.m_ToPos = m_EyePos.position;
                     break;
            case TallenorMakeupCategory.Cheek:
                     Debug.LogError("cheek");
                     makeupGestureMove.m_ToPos = m_CheekPos.position;
                break;
            case TallenorMakeupCategory.Lipgloss:
            case TallenorMakeupCategory.Lipstick:
                     Debug.LogError("lip");
                     makeupGestureMove.m_ToPos = m_LipPos.position;
                break;
            case TallenorMakeupCategory.Painting:
                     makeupGestureMove.m_ToPos = m_PaintPos.position;
                break;
        }
    }

    /// <summary>
    /// Returns the button closest in world y, or null when itemDataList is empty; itemDataList must
    /// be non-null.
    /// </summary>
    private Transform InitStartPosition()
    {
        float minDistance = 1000000f;
        Transform nearest = null;
        foreach (MakeupItemButton itemButton in itemDataList)
        {
            float distance = Mathf.Abs(this.gameObject.transform.position.y - itemButton.transform.position.y);
            if(distance < minDistance)
            {
                minDistance = distance;
                nearest = itemButton.transform;
            }
        }
        return nearest;
    }
}
}
