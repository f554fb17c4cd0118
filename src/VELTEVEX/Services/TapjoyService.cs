/*
 * Sends analytics events to Tapjoy and logs its connection result. Init subscribes the two connect
 * handlers and ClearAllDelegate removes them, so the two calls belong in pairs.
 */
using UnityEngine;
using TapjoyUnity;

namespace VELTEVEX.Services
{
    public class TapjoyService
    {
        /// <summary>
        /// Holds the most recently composed event name from the two formatting methods.
        /// </summary>
        private string _trackedEventName = string.Empty;
        public TapjoyService()
        {

        }

        public void Init()
        {
            Tapjoy.OnConnectSuccess += HandleConnectSuccess;
            Tapjoy.OnConnectFailure += HandleConnectFailure;

            Debug.Log("Tapjoy init");
        }

        public void TrackEvent(string eventName)
        {
            Tapjoy.TrackEvent(eventName, 0);
        }
        public void TrackEventDetail(string cat, string eventName, string param1, long value = 1)
        {
            Tapjoy.TrackEvent(cat,eventName,param1,null,value);
        }

        /// <summary>
        /// Builds the name from zero-padded three-digit numbers: "wave", 7 and 12 give
        /// "wave007_012". Values over 999 keep all their digits.
        /// </summary>
        public void TrackEvent(string eventName, int value, int value2)
        {
            _trackedEventName = eventName + value.ToString("D3");
            _trackedEventName += "_" + value2.ToString("D3");
            Tapjoy.TrackEvent(_trackedEventName, 0);
        }

        public void TrackIAP(string sku, float amount, string transactionId, string campaignId)
        {
        }

        /// <summary>
        /// Pads the id to two digits: "tut", 3 and "intro" give "tut03_intro".
        /// </summary>
        public void TrackTutorialEvent(string eventName, int id, string tutorialName)
        {
            _trackedEventName = eventName + id.ToString("D2") + "_" + tutorialName;
            Tapjoy.TrackEvent(_trackedEventName, 0);
        }

        public void HandleConnectSuccess()
        {
            Debug.Log("Tapjoy Handle Connect Success");
        }

        public void HandleConnectFailure()
        {
            Debug.Log("Tapjoy Handle Connect Failure");
        }

        public void ClearAllDelegate()
        {
            Tapjoy.OnConnectSuccess -= HandleConnectSuccess;
            Tapjoy.OnConnectFailure -= HandleConnectFailure;
        }
    }
}
