// Stand-in for the TabTale framework (not rebuilt): modal popups: the mask kind and the view that closes a popup.
using System;
using UnityEngine;

namespace TabTale
{
    public enum IModalMaskType { NonMasked, Masked }

    public class AppModalView : MonoBehaviour
    {
        bool closed;
        public event Action Closed;

        // Closes the popup once: tells who listens, then destroys the popup object.
        public void Close()
        {
            if (closed) return;
            closed = true;
            Closed?.Invoke();
            Destroy(gameObject);
        }

        // A popup destroyed some other way (a scene change) counts as closed too.
        void OnDestroy()
        {
            if (closed) return;
            closed = true;
            Closed?.Invoke();
        }
    }
}
