/*
 * Listener interface for generic tracking events, and the tracked event kinds: purchases and ad
 * views.
 */
namespace Percent.Event
{
    public interface ITrackingEventListener
    {
        void onTriggerTrackingEvent<T>(T arg);
    }

    public enum TrackerEventType
    {
        IN_APP_PURCHASE,
        SEE_ADS_INTERSTITIAL,
        SEE_ADS_REWARD
    }
}  
