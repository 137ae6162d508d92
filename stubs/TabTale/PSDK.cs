// Stand-in for the TabTale publishing SDK (not rebuilt): PSDKMgr and its services, plain recorders that a test reads and sets.
using System;
using System.Collections.Generic;

namespace TabTale.Plugins.PSDK
{
    public class PSDKMgr
    {
        static PSDKMgr instance;
        static PSDKMgr() { UnityEngine.StandIn.Player.OnReset += () => instance = null; }

        // One per engine world: a fresh world gets fresh services.
        public static PSDKMgr Instance { get { return instance ?? (instance = new PSDKMgr()); } }

        readonly PsdkAudience audience = new PsdkAudience();
        public IPsdkAudience GetAudience() { return audience; }

        public PsdkBilling Billing { get; } = new PsdkBilling();
        public PsdkAds Ads { get; } = new PsdkAds();
        public PsdkAnalytics Analytics { get; } = new PsdkAnalytics();
        public PsdkGameServices GameServices { get; } = new PsdkGameServices();
        public PsdkNotifications Notifications { get; } = new PsdkNotifications();
    }

    public interface IPsdkAudience
    {
        void SetBirthYear(int birthYear);
    }

    public class PsdkAudience : IPsdkAudience
    {
        public readonly List<int> BirthYears = new List<int>();
        public void SetBirthYear(int birthYear) { BirthYears.Add(birthYear); }
    }
}
