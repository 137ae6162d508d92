using UnityEngine;

namespace ZenmeNia
{
    /// <summary>
    /// The sound on/off button: a click turns all audio on or off and shows the matching icon.
    /// </summary>
    public class TallenorScoundButton : TallenorUINormalButton
    {
        [SerializeField]
        protected GameObject m_SoundOn;
        [SerializeField]
        protected GameObject m_SoundOff;

        protected override void Start()
        {
            base.Start();
            UpdateSprite();
        }

        protected override void OnClick()
        {
            TallenorAudio.IsOn = !TallenorAudio.IsOn;
            UpdateSprite();
            base.OnClick();
        }

        protected void UpdateSprite()
        {
            bool isOn = TallenorAudio.IsOn;
            if (m_SoundOn != null)
            {
                m_SoundOn.SetActive(isOn);
            }
            if (m_SoundOff != null)
            {
                m_SoundOff.SetActive(!isOn);
            }
        }
    }
}
