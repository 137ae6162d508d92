/*
 * Shows the free-skiing result. Init works out the total and the style bonus once, commits the
 * total to the rank unit, checks it against the stored record and saves it if beaten, and zeroes
 * the labels. Once the show transition ends, ScoreAnim counts up distance, coins, style and total
 * in turn, each waiting for the previous one to finish. It then pops the new-record badge if the
 * run beat the record.
 */
using System.Collections;
using ZenmeNia;
using Game;
using Game.GLD;
using UnityEngine;
using UnityEngine.UI;

public class FreeskiScorePopup : TallenorGenericPopupBase
{
    [SerializeField]
    private Text distanceNum;

    [SerializeField]
    private Text coinNum;

    [SerializeField]
    private Text totalNum;

    [SerializeField]
    private Text BestNum;

    [SerializeField]
    private Text styleNumText;

    [SerializeField]
    private GameObject NewRecordTip;

    private bool isNewRecord;

    private int total;

    private int styleNum;

    [Inject]
    public FreeSkiingGameData skilData
    {
        get;
        set;
    }

    [Inject]
    public GameRecordStateModel recordStateModel
    {
        get;
        set;
    }

    [Inject]
    public GLDControl GLDControl
    {
        get;
        set;
    }

    protected override void Init()
    {
        base.Init();
        distanceNum.text = "0m";
        coinNum.text = "0";
        totalNum.text = "0";
        styleNumText.text = "+0";
        // styleNum is filled by reference here and is only read later by ScoreAnim.
        total = skilData.GetGLDScoreNum(ref styleNum);
        GLDControl.RankUnit.CommitMainRoleRunnerScore(total);
        // This must come before FreeSkiRecord is overwritten below; otherwise total would be
        // compared with itself and never count as a record.
        isNewRecord = total > recordStateModel.FreeSkiRecord;
        skilData.SentScorePopupFlurry();
        // A stored record of zero means there is no record yet, so this run's total is shown as
        // best. On a new record the label still shows the previous best, because it is set before
        // the update.
        if (recordStateModel.FreeSkiRecord != 0)
        {
            BestNum.text = recordStateModel.FreeSkiRecord.ToString();
        }
        else
        {
            BestNum.text = total.ToString();
        }
        if (isNewRecord)
        {
            recordStateModel.FreeSkiRecord = total;
        }
        NewRecordTip.SetActive(false);
    }

    protected override void OnShowFinished()
    {
        base.OnShowFinished();
        StartCoroutine(ScoreAnim());
    }

    private IEnumerator ScoreAnim()
    {
        TallenorAudio.PlayOnTarget(base.gameObject, "sound_effect/button_click_10", true);
        // Durations grow with the square root of the value: 8000 m gives sqrt(4) = 2 s and 2000 m
        // gives 1 s.
        float time = Mathf.Sqrt(skilData.MoveDistance / 2000f);
        LeanTween.value(distanceNum.gameObject, delegate (float value)
        {
            distanceNum.text = ((int)value).ToString() + "M";
        }, 0f, (int)skilData.MoveDistance, time);
        yield return new WaitForSeconds(time);
        time = Mathf.Sqrt(skilData.GetCoinNum / 500f);
        LeanTween.value(coinNum.gameObject, delegate (float value)
        {
            coinNum.text = ((int)value).ToString();
        }, 0f, skilData.GetCoinNum * FreeSkiingGameData.CoinScore, time);
        yield return new WaitForSeconds(time);
        time = Mathf.Sqrt(styleNum / 500f);
        LeanTween.value(styleNumText.gameObject, delegate (float value)
        {
            styleNumText.text = "+" + ((int)value).ToString();
        }, 0f, styleNum, time);
        yield return new WaitForSeconds(time);
        time = Mathf.Sqrt(total / 3000f);
        LeanTween.value(totalNum.gameObject, delegate (float value)
        {
            totalNum.text = ((int)value).ToString();
        }, 0f, total, time);
        yield return new WaitForSeconds(time);
        if (isNewRecord)
        {
            TallenorAudio.PlaySound("sound_effect/2", false);
            NewRecordTip.SetActive(true);
            NewRecordTip.transform.localScale = Vector3.one * 2.5f;
            LeanTween.scale(NewRecordTip, Vector3.one * 0.7f, 0.5f);
        }
        // Stops the looping click sound started at the top once every counter has finished.
        TallenorAudio.StopOnTarget(base.gameObject);
    }
}
