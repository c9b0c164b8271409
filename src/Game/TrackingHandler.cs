/*
 * Keeps the image targets that are currently tracked, keyed by GameObject name, and updates them
 * through the found and lost events subscribed in Init. CheckTrackTarget, which SoundMatchGame
 * calls every frame, empties every ScanFrame's card list. It then puts each tracked card into the
 * first frame whose corner contains the card's plane corner and marks whether the card is correct
 * there. Cards inside a frame get their model shown, and cards outside all frames are reset. Init
 * must run before any other call, and after Destroy the list is null until Init runs again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Game
{
    public class TrackingHandler
    {
        private Dictionary<string, GameObject> mTrackedList;

        public Dictionary<string, GameObject> TrackedList
        {
            get { return mTrackedList; }
            private set { mTrackedList = value; }
        }

        public void Init()
        {
            mTrackedList = new Dictionary<string, GameObject>();
            mTrackedList.Clear();
            // Both handlers treat the event data as the target GameObject.
            Singleton<EventManager>.Instance.AttachEvent(CustomEvent.TARGET_TRACKING_FOUND, OnTargetTrackingFound);
            Singleton<EventManager>.Instance.AttachEvent(CustomEvent.TARGET_TRACKING_LOST, OnTargetTrackingLost);
        }

        public void Destroy()
        {
            Singleton<EventManager>.Instance.DetachEvent(CustomEvent.TARGET_TRACKING_FOUND, OnTargetTrackingFound);
            Singleton<EventManager>.Instance.DetachEvent(CustomEvent.TARGET_TRACKING_LOST, OnTargetTrackingLost);
            mTrackedList.Clear();
            mTrackedList = null;
        }

        public void CheckTrackTarget()
        {
            GameObject[] objects = GameObject.FindGameObjectsWithTag("ScanFrame");
            ScanFrame frame = null;
            CardController card = null;
            foreach (GameObject o in objects)
            {
                frame = o.GetComponent<ScanFrame>();
                // Lists are cleared first so a card that moved out of a frame does not stay listed
                // there.
                frame.Cards.Clear();
            }

            foreach (KeyValuePair<string, GameObject> pair in mTrackedList)
            {
                card = pair.Value.GetComponentInChildren<CardController>();
                foreach (GameObject o in objects)
                {
                    frame = o.GetComponent<ScanFrame>();
                    // Each non-matching frame clears the card's frame and correctness, and break
                    // stops at the first match. With three frames and the card in the second,
                    // Frame ends as the second frame.
                    if (frame.FrameCorner.ContainsCorner(card.PlaneCorner))
                    {
                        card.Frame = frame;
                        card.IsCorrect = frame.CheckCard(pair.Key);
                        frame.Cards.Add(card);
                        break;
                    } else
                    {
                        card.Frame = null;
                        card.IsCorrect = false;
                    }
                }

                if (card.Frame == null)
                {
                    card.ResetAll();
                } else
                {
                    // HasModel keeps ShowModel from running again on every call while the card
                    // stays in a frame.
                    if (!card.HasModel)
                    {
                        card.ShowModel();
                    }
                }
            }
        }

        public void ResetTrackTarget()
        {
            CardController controller;
            foreach (KeyValuePair<string, GameObject> pair in mTrackedList)
            {
                controller = pair.Value.GetComponentInChildren<CardController>();
                // Clears the correctness and feedback flags on every tracked card but keeps the
                // cards in the list.
                controller.IsCorrect = false;
                controller.HasFeedback = false;
                controller.ResetAll();
            }
        }

        private void OnTargetTrackingLost(object data)
        {
            GameObject target = data as GameObject;
            CardController controller = target.GetComponentInChildren<CardController>();
            controller.ResetAll();
            if (mTrackedList.ContainsKey(target.name))
            {
                mTrackedList.Remove(target.name);
            }
            Debug.LogFormat("<color=magenta>lost: {0}, count: {1}</color>", target.name, mTrackedList.Count);
        }

        private void OnTargetTrackingFound(object data)
        {
            GameObject target = data as GameObject;
            CardController controller = target.GetComponentInChildren<CardController>();
            controller.ResetAll();
            // The ContainsKey check stops Dictionary.Add from throwing when a target is reported
            // found twice; targets that share a name count as one.
            if (!mTrackedList.ContainsKey(target.name))
            {
                mTrackedList.Add(target.name, target);
            }
            Debug.LogFormat("<color=cyan>found: {0}, count: {1}</color>", target.name, mTrackedList.Count);
        }
    }
}
