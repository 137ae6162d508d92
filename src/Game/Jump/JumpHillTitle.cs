/*
 * Slides a hill title banner in from the left of the canvas on Start, holds it for the show time,
 * then slides it out to the right and raises OnEnd. Icon and text come from config by hill type.
 * Show and Hide are chained through tween completion callbacks and a timed wait.
 */
using System;
using ZenmeNia;
using Ioc;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Jump
{
    public class JumpHillTitle : GameView
    {
        [SerializeField]
        private HillType _hillType;
        public HillType HillType
        {
            get { return _hillType; }
            set { _hillType = value; }
        }

        [SerializeField]
        private RectTransform _body;
        [SerializeField]
        private Image _iconImage;
        [SerializeField]
        private Text _titleText;

        [Inject]
        public JumpConfigData ConfigData { get; set; }

        public event Action<JumpHillTitle> OnEnd;
        protected override void Start()
        {
            base.Start();

            Init();
            Show();
        }

        private void Init()
        {
            var titleInfo = ConfigData.GetHillTitleInfo(HillType);
            // With no title info the start position is never set, yet Start still calls Show.
            if (titleInfo == null) return;

            _iconImage.sprite = Resources.Load<Sprite>(titleInfo.IconAssetPath);
            _titleText.text = titleInfo.Text;

            var canvas = GetComponentInParent<Canvas>();
            var canvasRectTrans = canvas.transform as RectTransform;
            // Half the canvas width plus half the body width, negated: a canvas 1080 wide and a
            // body 400 wide give -740, just past the left edge.
            _initPosX = -(canvasRectTrans.GetWidth() + _body.GetWidth()) / 2f;

            var localPos = _body.localPosition;
            localPos.x = _initPosX;
            _body.localPosition = localPos;
        }
        [SerializeField]
        private float _showTime = 3.0f;
        private void Show()
        {
            TallenorAudio.PlaySound("sound_effect/contest_cards_in", false);

            // Stops any tween still running on the body before starting the slide-in.
            LeanTween.cancel(_body.gameObject);
            LeanTween.moveLocalX(_body.gameObject, 0f, 0.6f).setEaseOutQuart().setOnComplete(DelayHide);
        }
        public void Hide()
        {
            // Acts only once the slide-in has finished, and only once; early or repeated calls do
            // nothing.
            if (!_isShowed) return;
            _isShowed = false;

            // Slides to the mirrored position, +740 in the example above.
            LeanTween.moveLocalX(_body.gameObject, -_initPosX, 0.6f).setEaseInQuart().setOnComplete(End);
        }
        private bool _isShowed;
        private float _initPosX;

        private void DelayHide()
        {
            _isShowed = true;
            StartCoroutine(TallenorWait.WaitForTime(_showTime, Hide));
        }
        private void End()
        {
            if (OnEnd != null) OnEnd(this);
        }
    }
}
