using UnityEngine;
using Game;
using ZenmeNia;

/// <summary>
/// "FinishedStarPrefab": the score bar opens it when it is full. It shows the won star for a moment and closes by
/// itself (or by its close button); once it has closed, the scene is complete (FinishedStarCompleteSignal).
/// </summary>
public class FinishedStarPopup : TallenorGenericPopupBase
{
    [Inject]
    public FinishedStarCompleteSignal finishedStarCompleteSignal { get; set; }

    [SerializeField]
    private float m_ShowTime = 1.5f;

    protected override void OnShowFinished()
    {
        base.OnShowFinished();
        TallenorAudio.PlaySound(TallenorAudioID.Button_Click_07);
        StartCoroutine(TallenorWait.WaitForTime(m_ShowTime, CloseBtnClick));
    }

    protected override void ClosePopup()
    {
        if (IsClosed) {
            return;
        }
        base.ClosePopup();
        finishedStarCompleteSignal.Dispatch();
    }
}
