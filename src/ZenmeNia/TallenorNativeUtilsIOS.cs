/*
 * Declares private bindings to native functions that return an advertising identifier, an
 * ad-tracking flag and a screen name.
 */
using System.Runtime.InteropServices;
using UnityEngine;

namespace ZenmeNia
{
    public static class TallenorNativeUtilsIOS {
        /// <summary>
        /// "__Internal" resolves these symbols from native code statically linked into the app
        /// binary, as on iOS.
        /// </summary>
        [DllImport("__Internal")]
        private static extern string _TallenorIdentifierForAdvertisers();

        [DllImport("__Internal")]
        private static extern bool _TallenorAdTrackingEnabled();

        [DllImport("__Internal")]
        private static extern string _TallenorGetScreenName();
    }
}
