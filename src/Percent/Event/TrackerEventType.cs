/*
 * Tracked event kinds: an in-app purchase, an interstitial view or a reward ad view.
 */
namespace Percent.Event
{
    public enum TrackerEventType
    {
        IN_APP_PURCHASE = 0,
        SEE_ADS_INTERSTITIAL = 1,
        SEE_ADS_REWARD = 2
    }
}
