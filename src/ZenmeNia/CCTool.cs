using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;

/// <summary>
/// Small helpers shared by the scenes: ordinal rank text, saved-time parsing, UI positions, image opacity and
/// access to the framework's shared instances.
/// </summary>
public static class CCTool
{
    /// <summary>
    /// English ordinal of a rank: 1st, 2nd, 3rd, 4th … 11th, 12th, 13th … 21st, 22nd, 101st.
    /// </summary>
    public static string RankSuffix(int rank)
    {
        int lastTwo = Math.Abs(rank) % 100;
        string suffix = "th";
        if (lastTwo < 11 || lastTwo > 13)
        {
            switch (lastTwo % 10)
            {
                case 1: suffix = "st"; break;
                case 2: suffix = "nd"; break;
                case 3: suffix = "rd"; break;
            }
        }
        return rank + suffix;
    }

    /// <summary>
    /// Reads a saved time string (culture-invariant or round-trip form). A missing or unreadable value gives
    /// the current time, so nothing has elapsed since it.
    /// </summary>
    public static DateTime StringConverToDateTime(string time)
    {
        DateTime result;
        if (!string.IsNullOrEmpty(time) && DateTime.TryParse(time, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out result))
        {
            return result;
        }
        return DateTime.Now;
    }

    /// <summary>
    /// The world position under a screen point on the plane of the UI camera's canvas (the UI root); without a UI
    /// camera, the screen point itself (a screen-space overlay canvas).
    /// </summary>
    public static Vector3 GetScreenToUIWorldPos(Vector3 screenPos)
    {
        Camera uiCamera = TallenorMainController.UICamera;
        if (uiCamera == null)
        {
            return new Vector3(screenPos.x, screenPos.y, 0);
        }
        float depth = 0;
        foreach (Canvas canvas in UnityEngine.Object.FindObjectsOfType<Canvas>())
        {
            if (canvas.worldCamera == uiCamera)
            {
                depth = Vector3.Dot(canvas.transform.position - uiCamera.transform.position, uiCamera.transform.forward);
                break;
            }
        }
        return uiCamera.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, depth));
    }

    /// <summary>
    /// A fair coin.
    /// </summary>
    public static bool RandomBool
    {
        get { return UnityEngine.Random.value < 0.5f; }
    }

    /// <summary>
    /// Keeps the image's colour and sets only its alpha.
    /// </summary>
    public static void SetImageOpacity(this Image image, float opacity)
    {
        if (image == null)
        {
            return;
        }
        Color color = image.color;
        color.a = opacity;
        image.color = color;
    }

    /// <summary>
    /// The shared instance the framework has bound for T (the same one [Inject] gives).
    /// </summary>
    public static T GetInstance<T>()
    {
        return TallenorRoot.GetInstance<T>();
    }
}
