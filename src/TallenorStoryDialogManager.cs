/*
 * Scene-level host for story dialogs. It instantiates dialog item prefabs under m_ItemParent, runs
 * them as coroutines, and destroys them when done. ShowDialog runs one speaker through all its
 * lines, while the ShowChatDialog overloads alternate two speakers line by line through
 * ControlShow. The mMaskClose signal routes mask taps and storyDialog button clicks to each active
 * item's OnMaskClick. The close-all signal stops everything and destroys every item.
 */
using System.Collections;
using TabTale;
using UnityEngine;
using ZenmeNia;
using strange.extensions.signal.impl;

public class TallenorStoryDialogManager : GameView
{
    private static TallenorStoryDialogManager instance = null;

    public static TallenorStoryDialogManager Instance
    {

        get{ return instance;}
    }

    [UnityEngine.SerializeField]
    private Transform m_ItemParent;

    [UnityEngine.SerializeField]
    private GameObject m_Mask;

    [Inject]
    public SoundManager soundManager { get; set; }

    [Inject]
    public TallenorUIButtonClickSignal mButtonClickSignal { get; set; }

    private Signal mMaskClose = new Signal();
    
    public bool isUseMask
    {
        get
        {
            return m_Mask.activeSelf;
        }
    }

    protected override void OnRegister()
    {
        base.OnRegister();
        // A second registered instance destroys only this component and leaves the first as
        // Instance.
        if (instance != null)
        {
            GameObject.Destroy(this);
            return;
        }
        m_Mask.SetActive(false);
        instance = this;
    }

    protected override void OnUnRegister()
    {
        base.OnUnRegister();
    }

    protected override void AddListeners()
    {
        base.AddListeners();
        TallenorSignals.TallenorCloseAllStoryDialog.AddListener(CleanAllDialog);
        mButtonClickSignal.AddListener(OnButtonClick);
    }

    protected override void RemoveListeners()
    {
        TallenorSignals.TallenorCloseAllStoryDialog.RemoveListener(CleanAllDialog);
        mButtonClickSignal.RemoveListener(OnButtonClick);
        base.RemoveListeners();
    }

    public IEnumerator ShowDialog(TallenorStoryDialogDataModel pData, System.Action pButtonClose = null)
    {
        // The mask is shown only on request but is always hidden once the dialog ends.
        if (pData.hasMask)
        {
            m_Mask.SetActive(true);
        }
        
        TallenorStoryDialogItemControl tItemControl = Instantiate(Resources.Load<TallenorStoryDialogItemControl>(pData.ItemPerfabPath));
        tItemControl.transform.SetParent(m_ItemParent);
        mMaskClose.AddListener(tItemControl.OnMaskClick);
        // Must be set before Show, because back-key handling reads it from this field.
        tItemControl.data = pData;
        yield return StartCoroutine(tItemControl.Show(pData, pButtonClose));
        // Clears every listener on the shared signal, not only this item's.
        mMaskClose.RemoveAllListeners();
        Destroy(tItemControl.gameObject);
        tItemControl = null;
        m_Mask.SetActive(false);
    }

    public IEnumerator ShowChatDialog(TallenorStoryDialogDataModel pData1, TallenorStoryDialogDataModel pData2)
    {
        if (pData1.hasMask || pData2.hasMask)
        {
            m_Mask.SetActive(true);
        }

        TallenorStoryDialogItemControl tItemControlFirst = Instantiate(Resources.Load<TallenorStoryDialogItemControl>(pData1.ItemPerfabPath));
        tItemControlFirst.transform.SetParent(m_ItemParent);
        mMaskClose.AddListener(tItemControlFirst.OnMaskClick);

        TallenorStoryDialogItemControl tItemControlSecond = Instantiate(Resources.Load<TallenorStoryDialogItemControl>(pData2.ItemPerfabPath));
        tItemControlSecond.transform.SetParent(m_ItemParent);
        mMaskClose.AddListener(tItemControlSecond.OnMaskClick);

        // The first Init is not awaited; both slides take 0.3 s and start in the same frame, so
        // both boxes are in place when the loop begins.
        StartCoroutine(tItemControlFirst.Init(pData1));
        yield return StartCoroutine(tItemControlSecond.Init(pData2));

        // Runs to the longer speaker's line count; ControlShow skips indices past a speaker's end.
        // With 3 and 1 lines, turns go A0, B0, A1, A2, and B's calls at 1 and 2 return at once.
        int tMax = Mathf.Max(pData1.contentTexts.Length, pData2.contentTexts.Length);
        for (int i = 0; i < tMax; i++)
        {
            yield return StartCoroutine(tItemControlFirst.ControlShow(pData1, i));
            yield return StartCoroutine(tItemControlSecond.ControlShow(pData2, i));
        }
        // Both exits start together; awaiting the second covers both, since they share the same
        // 0.8 s wait.
        StartCoroutine(tItemControlFirst.OutAnimation(pData1));
        yield return StartCoroutine(tItemControlSecond.OutAnimation(pData2));
        mMaskClose.RemoveAllListeners();
        Destroy(tItemControlFirst.gameObject);
        tItemControlFirst = null;
        Destroy(tItemControlSecond.gameObject);
        tItemControlSecond = null;
        m_Mask.SetActive(false);
    }

    public IEnumerator ShowChatDialog(TallenorStoryDialogDataModel pData1, TallenorStoryDialogDataModel pData2, System.Action<int, TallenorStoryDialogDataModel, TallenorStoryDialogItemControl> pAction)
    {
        if (pData1.hasMask || pData2.hasMask)
        {
            m_Mask.SetActive(true);
        }

        TallenorStoryDialogItemControl tItemControlFirst = Instantiate(Resources.Load<TallenorStoryDialogItemControl>(pData1.ItemPerfabPath));
        tItemControlFirst.transform.SetParent(m_ItemParent);
        mMaskClose.AddListener(tItemControlFirst.OnMaskClick);

        TallenorStoryDialogItemControl tItemControlSecond = Instantiate(Resources.Load<TallenorStoryDialogItemControl>(pData2.ItemPerfabPath));
        tItemControlSecond.transform.SetParent(m_ItemParent);
        mMaskClose.AddListener(tItemControlSecond.OnMaskClick);
       
        yield return StartCoroutine(tItemControlFirst.Init(pData1));

        int tMax = Mathf.Max(pData1.contentTexts.Length, pData2.contentTexts.Length);
        for (int i = 0; i < tMax; i++)
        {
            pAction(i, pData1, tItemControlFirst);
            yield return StartCoroutine(tItemControlFirst.ControlShow(pData1, i));
            if (i == 0)
            {
                // Not awaited, so the second box's 0.3 s slide-in overlaps its first pAction call
                // and ControlShow.
                StartCoroutine(tItemControlSecond.Init(pData2));
            }
            pAction(i, pData2, tItemControlSecond);
            yield return StartCoroutine(tItemControlSecond.ControlShow(pData2, i));
        }
        StartCoroutine(tItemControlFirst.OutAnimation(pData1));
        yield return StartCoroutine(tItemControlSecond.OutAnimation(pData2));
        mMaskClose.RemoveAllListeners();
        Destroy(tItemControlFirst.gameObject);
        tItemControlFirst = null;
        Destroy(tItemControlSecond.gameObject);
        tItemControlSecond = null;
        m_Mask.SetActive(false);
    }

    public void OnMaskClose()
    {
        mMaskClose.Dispatch();
    }

    private void CleanAllDialog()
    {
        m_Mask.SetActive(false);
        // Stops coroutines started on this manager, including the item Show and ControlShow runs.
        // Destroy takes effect at frame end, so indexing the children while destroying them stays
        // valid.
        StopAllCoroutines();
        for (int i = 0; i < m_ItemParent.childCount; ++i)
        {
            GameObject.Destroy(m_ItemParent.GetChild(i).gameObject);
        }

        mMaskClose.RemoveAllListeners();
    }

    private void OnButtonClick(TallenorUINormalButton pBtn)
    {
        // A storyDialog button click counts as a mask tap, so it closes only items that allow mask
        // closing.
        if(pBtn.ButtonKey == "storyDialog")
        {
            OnMaskClose();
        }
    }
}
