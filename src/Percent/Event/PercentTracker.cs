using UnityEngine;

namespace Percent.Event
{
    /// <summary>
    /// Reports the game's tracking events. The tracking service can't be had, so the events go to
    /// the log; the tracker also gives the install its UUID.
    /// </summary>
    public class PercentTracker : MonoBehaviour
    {
        void Awake()
        {
            UUIDLoader.tryGetUUID();
        }

        public void triggerInAppPurchase(string productId)
        {
            Debug.Log(TrackerEventType.IN_APP_PURCHASE + " " + productId);
        }
    }
}
