// Stand-in for the TabTale publishing SDK (not rebuilt): the rate-us service, which records the dialog's results and the store link.
using System.Collections.Generic;
using UnityEngine;

namespace TabTale
{
    public enum RateUsDialogResult { Rate, Close }

    public interface IRateUsService { }

    public class RateUsService : IRateUsService
    {
        const string NeverShowKey = "RateUsService.NeverShow";

        // Each result the dialog reported, and how often the store page was opened, for a test to read.
        public readonly List<KeyValuePair<RateUsDialogResult, bool>> Results = new List<KeyValuePair<RateUsDialogResult, bool>>();
        public int StoreLinkOpened { get; private set; }

        // Once the player rated or asked not to be asked again, the dialog is not offered any more (kept in PlayerPrefs).
        public bool NeverShow { get { return PlayerPrefs.GetInt(NeverShowKey, 0) == 1; } }

        public void DialogResultEvent(RateUsDialogResult result, bool dontAskAgain)
        {
            Results.Add(new KeyValuePair<RateUsDialogResult, bool>(result, dontAskAgain));
            if (result == RateUsDialogResult.Rate) StoreLinkOpened++;
            if (result == RateUsDialogResult.Rate || dontAskAgain)
            {
                PlayerPrefs.SetInt(NeverShowKey, 1);
                PlayerPrefs.Save();
            }
        }
    }
}
