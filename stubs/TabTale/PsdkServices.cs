// Stand-in for the TabTale publishing SDK (not rebuilt): billing (unpaid), ads (a rewarded video always ready, no interstitial), analytics, game centre / Play Games and notifications, recording what they are sent.
using System;
using System.Collections.Generic;

namespace TabTale.Plugins.PSDK
{
    public class PsdkBilling
    {
        readonly HashSet<string> bought = new HashSet<string>();
        public readonly List<string> PurchaseRequests = new List<string>();

        public bool IsPurchased(string productId) { return bought.Contains(productId); }

        // No store here: a purchase is answered unpaid unless a test marked the product bought.
        public void Purchase(string productId, Action<bool> onResult)
        {
            PurchaseRequests.Add(productId);
            onResult?.Invoke(IsPurchased(productId));
        }

        // A test's own call.
        public void MarkPurchased(string productId) { bought.Add(productId); }
    }

    public class PsdkAds
    {
        // No ad network here: a rewarded video is ready whenever asked and watched to its end (an ad is
        // not a purchase); a test that needs none ready sets RewardedReady false. No interstitial is ready.
        public bool RewardedReady { get; set; } = true;
        public bool InterstitialReady { get; set; }
        public int RewardedShown { get; private set; }
        public int InterstitialShown { get; private set; }

        // Shows a ready video and records it; onResult gets whether one was shown and watched to its end.
        public void ShowRewarded(Action<bool> onResult)
        {
            bool shown = RewardedReady;
            if (shown) RewardedShown++;
            onResult?.Invoke(shown);
        }

        public void ShowInterstitial(Action<bool> onClosed)
        {
            bool shown = InterstitialReady;
            if (shown) { InterstitialReady = false; InterstitialShown++; }
            onClosed?.Invoke(shown);
        }
    }

    public class PsdkAnalytics
    {
        public class Event { public string Name; public Dictionary<string, string> Parameters; }

        public readonly List<Event> Events = new List<Event>();
        public readonly List<string> TimedStarted = new List<string>(), TimedEnded = new List<string>();

        public void LogEvent(string name, IDictionary<string, string> parameters = null)
        {
            Events.Add(new Event { Name = name, Parameters = parameters == null ? new Dictionary<string, string>() : new Dictionary<string, string>(parameters) });
        }

        public void StartTimedEvent(string name) { TimedStarted.Add(name); }
        public void EndTimedEvent(string name) { TimedEnded.Add(name); }
    }

    public class PsdkGameServices
    {
        public readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();
        public readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
        public int LeaderboardShown { get; private set; }
        public int AchievementsShown { get; private set; }

        public void ReportAchievement(string id, double percent) { Achievements[id] = percent; }
        public void ReportScore(string leaderboardId, long score) { Scores[leaderboardId] = score; }
        public void ShowLeaderboard() { LeaderboardShown++; }
        public void ShowAchievements() { AchievementsShown++; }
    }

    public class PsdkNotifications
    {
        public int Registered { get; private set; }
        public void Register() { Registered++; }
    }
}
