using UnityEngine;
using UnityEngine.UI;
using Game;
using ZenmeNia;

/// <summary>
/// Shown when the ski runner is still locked: the stars collected of those needed, and the offer to buy the
/// ski runner at once ("Buy"). It closes with the key "starState", and the runner scene then starts or goes back to
/// the map depending on whether the lock was lifted.
/// </summary>
public class StarStatePopup : TallenorGenericPopupBase
{
    [Inject]
    public GameRecordStateModel recordStateModel { get; set; }

    [Inject]
    public TallenorStoreControl storeControl { get; set; }

    [SerializeField]
    private Text m_StarText;
    [SerializeField]
    private Image m_StarBar;

    protected override void Awake()
    {
        m_PopupKey = "starState";
        base.Awake();
    }

    protected override void Init()
    {
        base.Init();
        int current = recordStateModel.currentStar;
        int max = recordStateModel.maxStar;
        m_StarText.text = string.Format("{0} / {1}", current, max);
        m_StarBar.fillAmount = max > 0 ? Mathf.Clamp01(current / (float)max) : 0f;
    }

    protected override void OnButtonClickWithButtonName(string pButtonName)
    {
        if (pButtonName == "Buy")
        {
            storeControl.Purchase(TallenorStoreID.SkiRunner, delegate (bool pBought)
            {
                if (pBought)
                {
                    CloseBtnClick();
                }
            });
            return;
        }
        base.OnButtonClickWithButtonName(pButtonName);
    }
}
