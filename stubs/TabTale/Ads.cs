// Stand-in for the TabTale framework (not rebuilt): the rewarded-ad signals and the element data their results carry.
using strange.extensions.signal.impl;

namespace TabTale
{
    public class GameElementData
    {
        public string key;
    }

    public class RequestRewardedAdsSignal : Signal<GameElementData> { }
    public class RewardedAdResultSignal : Signal<bool, GameElementData> { }
}
