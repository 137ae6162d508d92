/*
 * Drives a fill-image score bar counted out of 100. Each gold-arrival signal pulses the target
 * icon, adds points to value and sets a target fill and a per-frame step. Update then moves the
 * fill toward that target, rewrites the "n/100" text, and opens the FinishedStarPrefab popup when
 * the fill reaches 1. The reset signal and Start put the fill back at the start percentage. Awake
 * caches the Image before Start's reset reads it.
 */
using ZenmeNia;
using Game;
using TabTale;
using strange.extensions.signal.impl;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Describe:负责ScoreBar的所有功能<br/>
/// </summary>
public class GoldScoreBarView : GameView
{ 
    #region 参数
    #region public

    /// <summary>
    /// 进度条对象
    /// </summary>
    public GameObject Progress;

    /// <summary>
    /// 分数文本
    /// </summary>
    public Text TextScore;
    public GameObject TargetGold;

    #endregion public

    #region private

    /// <summary>
    ///  最大分数 
    /// </summary>
    private int MAX_VALUE = 100;

    /// <summary>
    /// (当前)图片
    /// </summary>
    private Image imgPro;
    private Vector3 GoldScale = new Vector3(1f,1f,1f);
    /// <summary>
    /// Set by resetHandler and Update; it only prevents the full-bar message from being logged more
    /// than once per fill.
    /// </summary>
    private bool isStarFull = false;
    /// <summary>
    /// (当前)百分比
    /// </summary>
    private float crt_pro;

    /// <summary>
    /// Logical score, 0 to MAX_VALUE; the displayed fill trails it while animating.
    /// </summary>
    private float value;

    /// <summary>
    /// Fill change applied per frame; its sign selects which Update branch moves the bar.
    /// </summary>
    private float add_off;

    #endregion private

    #endregion 参数

    #region 函数

    #region Inject

    [Inject]
    public GoldFlyToScoreBarFinishSignal goldFlyToScoreBarFinishSignal { get; set; }

    /// <summary>
    /// 总分达到100表示星星飞完，进度条需要重置
    /// </summary>
    [Inject]
    public GoldScoreBarResetSignal goldScoreBarResetSignal { get; set; }

    [Inject]
    public FinishedStarCompleteSignal finishedStarCompleteSignal { get; set; }

    [Inject]
    public GameGlobalData gameGlobalData { get; set; }
    #endregion Inject

    /// <summary>
    /// 进度条开始百分比
    /// </summary>
    [SerializeField]
    [Range(0, 1)]
    private float _startProgress;
    /// <summary>
    /// Setting this does not move the bar until the next resetHandler call.
    /// </summary>
    public float StartProgress { get { return _startProgress; } set { _startProgress = value; } }
    #region 初始化
    protected override void Awake()
    {
        base.Awake();
        if (imgPro == null)
        {
            imgPro = Progress.GetComponent<Image>();
        }
    }

    protected override void Start()
    {
        base.Start();
        TargetGold.transform.localScale = GoldScale;
        // The field and its setter accept any float, so it is clamped to 0–1 before the reset uses
        // it.
        _startProgress = Mathf.Clamp01(_startProgress);
        resetHandler();

    }
    #endregion 初始化

    #region 注册函数

    protected override void OnRegister()
    {
        base.OnRegister();
        goldFlyToScoreBarFinishSignal.AddListener(setValue);
        goldScoreBarResetSignal.AddListener(resetHandler);
    }

    #endregion 注册函数

    #region 逻辑

    /// <summary>
    /// 给进度条添加分数,进度条开始走
    /// </summary>
    /// <param name="add">添加的分数</param>
    private void setValue(int add)
    {
        TargetGold.transform.localScale = GoldScale;
        // Scales to 1.3x over 0.08 s, then back to normal over 0.15 s.
        LeanTween.scale(TargetGold, GoldScale * 1.3f, 0.08f).setOnComplete(
        () =>
        {
            LeanTween.scale(TargetGold, GoldScale, 0.15f);
        }
        );

        ParticleSystem particle = TargetGold.GetComponentInChildren<ParticleSystem>();
        if (particle != null)
        {
            // Each arrival toggles the child particles: a playing system is stopped and a stopped
            // one is started.
            if (particle.isPlaying)
            {
                particle.Stop();
            }
            else
            {
                particle.Play();
            }
        }
        // Once the score is full, later arrivals still animate the icon but add nothing.
        if (value >= MAX_VALUE)
        {
            return;
        }

        value += add;

        value = Mathf.Clamp(value, 0, MAX_VALUE);
        crt_pro = value / MAX_VALUE;

        // The step covers 1/25 of the gap, with a magnitude of at least 0.005. For example, fill
        // 0.2 and value 20+30 gives a target of 0.5 and a step of 0.012, about 25 frames. A gap of
        // 0.05 gives 0.002, raised to 0.005, about 10 frames.
        add_off = (crt_pro - imgPro.fillAmount) / 25;

        if (add_off > 0)
        {
            add_off = Mathf.Max(add_off, 0.005f);
        }
        else
        {
            add_off = Mathf.Min(add_off, -0.005f);
        }
    }

    /// <summary>
    /// 进度条重置：在星星飞行动画后被调用
    /// </summary>
    private void resetHandler()
    {
        imgPro.fillAmount = _startProgress;
        // For example, a start of 0.35 gives value 35 and the text "35/100".
        value = Mathf.Round(MAX_VALUE * _startProgress);
        TextScore.text = string.Format("{0}/{1}", value, MAX_VALUE);       
        crt_pro = imgPro.fillAmount;
        isStarFull = imgPro.fillAmount >= 1;

    }

    #endregion 逻辑

    private void Update()
    {
        //进度调到满的快捷键
        if (Input.GetKeyDown(KeyCode.W))
        {
            TallenorMainController.ShowPopup("FinishedStarPrefab", IModalMaskType.NonMasked, TallenorAudioID.None);
        }
        // The step is applied whole, so the fill can pass the target by up to one step;
        // Image.fillAmount itself is clamped to 0–1.
        if (imgPro != null && imgPro.fillAmount < crt_pro && add_off>0)
        {
            imgPro.fillAmount += add_off;
            // The text truncates fill*100, so 0.349 shows "34/100".
            TextScore.text = ((int)(imgPro.fillAmount * 100)) + "/" + MAX_VALUE;

            // Reached at most once per climb: when the fill hits 1, the target can be no higher,
            // so this branch stops running.
            if (imgPro.fillAmount >= 1)
            {
                TallenorMainController.ShowPopup("FinishedStarPrefab", IModalMaskType.NonMasked, TallenorAudioID.None);
            }
        }

        if (imgPro != null && imgPro.fillAmount > crt_pro && add_off<0)
        {
            imgPro.fillAmount += add_off;
            TextScore.text = ((int)(imgPro.fillAmount * 100)) + "/" + MAX_VALUE;
        }

        // These checks run every frame, so the text can never show 34, 36, 69 or 71; it shows 35
        // or 70 instead.
        if (TextScore.text == "34/100" || TextScore.text == "36/100")  //处理为值 35
        {
            TextScore.text = "35/100";        
        }              
        if (TextScore.text == "69/100" || TextScore.text == "71/100")  //处理为值 70
        {
            TextScore.text = "70/100";
        }
        if (imgPro.fillAmount >= 1 && !isStarFull)
        {
            Debug.LogError("星星已满");
            isStarFull = true;

        }
    }

    /// <summary>
    /// 当前积分
    /// </summary>
    /// <returns></returns>
    public int CurScore()
    {
        // Read from the fill rather than from value, so during an animation it reports the
        // displayed score, not the target.
        return (int)(imgPro.fillAmount * 100);
    }

    #region Destroy

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Progress = null;
        imgPro = null;
        TextScore = null;
    }

    #endregion

    #region UnRegister

    protected override void OnUnRegister()
    {
        base.OnUnRegister();
        // Removes exactly the listeners that OnRegister added.
        goldFlyToScoreBarFinishSignal.RemoveListener(setValue);
        goldScoreBarResetSignal.RemoveListener(resetHandler);
    }
    #endregion

    #endregion ENG
}
