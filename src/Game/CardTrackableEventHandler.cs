using UnityEngine;
using Vuforia;

namespace Game
{
    /// <summary>
    /// Sits on each card image target beside its TrackableBehaviour and fires
    /// TARGET_TRACKING_FOUND / TARGET_TRACKING_LOST, with this GameObject as data, when the
    /// target is found or lost.
    /// </summary>
    public class CardTrackableEventHandler : MonoBehaviour
    {
        private TrackableBehaviour mTrackableBehaviour;
        private bool mIsFound;

        // Use this for initialization
        void Start()
        {
            mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        }

        // Update is called once per frame
        void Update()
        {
            TrackableBehaviour.Status status = mTrackableBehaviour.CurrentStatus;
            bool isFound = status == TrackableBehaviour.Status.DETECTED
                || status == TrackableBehaviour.Status.TRACKED
                || status == TrackableBehaviour.Status.EXTENDED_TRACKED;
            // Fires only on a change, so each find is followed by exactly one loss.
            if (isFound != mIsFound)
            {
                mIsFound = isFound;
                if (isFound)
                {
                    Singleton<EventManager>.Instance.TriigerEvent(CustomEvent.TARGET_TRACKING_FOUND, gameObject);
                } else
                {
                    Singleton<EventManager>.Instance.TriigerEvent(CustomEvent.TARGET_TRACKING_LOST, gameObject);
                }
            }
        }
    }
}
