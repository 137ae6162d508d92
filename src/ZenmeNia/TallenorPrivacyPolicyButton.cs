using UnityEngine;

namespace ZenmeNia
{
    /// <summary>
    /// The privacy policy button: a click opens the policy page (its address is set on the button in the scene).
    /// Like every button it ignores clicks while disabled; the map disables it while the map cannot be dragged.
    /// </summary>
    public class TallenorPrivacyPolicyButton : TallenorUINormalButton
    {
        [SerializeField]
        private string m_PolicyUrl;

        protected override void OnClick()
        {
            base.OnClick();
            if (!string.IsNullOrEmpty(m_PolicyUrl))
            {
                Application.OpenURL(m_PolicyUrl);
            }
        }
    }
}
