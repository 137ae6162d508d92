// Stand-in for the Unity engine (not rebuilt): InputField holding its text; a pointer click focuses it (no keyboard here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class InputField : Selectable, IPointerClickHandler
    {
        [SerializeField] protected string m_Text = "";
        bool m_Focused;

        public string text { get => m_Text; set => m_Text = value ?? ""; }
        public bool isFocused => m_Focused && isActiveAndEnabled;

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsInteractable()) m_Focused = true;
        }

        protected override void OnDisable() { m_Focused = false; base.OnDisable(); }
    }
}
