/*
 * Shows right or wrong feedback: the matching image pops in with a scale tween while a sound
 * effect plays, then a voice clip plays, then CARD_FEEDBACK_COMPLETE is raised with "right" or
 * "wrong". The four clips are loaded from Resources once in Awake. Each step in the chain starts
 * from the previous clip's completion callback on SoundManager.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class FeedbackHandler : MonoBehaviour
    {
        public Image RightImage;
        public Image WrongImage;

        private AudioClip mRightSFX;
        private AudioClip mWrongSFX;
        private AudioClip mRightVoice;
        private AudioClip mWrongVoice;

        void Awake()
        {
            mRightSFX = Resources.Load<AudioClip>("Music/SFX_Right");
            mWrongSFX = Resources.Load<AudioClip>("Music/SFX_Wrong");
            mRightVoice = Resources.Load<AudioClip>("Music/VoiceRight");
            mWrongVoice = Resources.Load<AudioClip>("Music/VoiceWrong");
        }

        // Use this for initialization
        void Start()
        {
            ResetAll();
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void ResetAll()
        {
            RightImage.gameObject.SetActive(false);
            WrongImage.gameObject.SetActive(false);
            // Both images start hidden at scale zero, so each show grows from nothing. ShowRight
            // and ShowWrong call this first, which also hides the other image.
            RightImage.transform.localScale = Vector3.zero;
            WrongImage.transform.localScale = Vector3.zero;
        }

        public void ShowRight()
        {
            ResetAll();
            RightImage.gameObject.SetActive(true);
            // DOKill drops tweens still running on this transform, so an earlier tween does not
            // fight a repeated show.
            RightImage.transform.DOKill();
            RightImage.transform.DOScale(1.0f, 0.5f).SetEase(Ease.OutBack);
            // SoundManager holds a single callback, so starting another callback sound before this
            // chain ends replaces it, and this event is never raised.
            SingletonObject<SoundManager>.Instance.PlaySingle(mRightSFX, OnRightComplete);
        }

        private void OnRightComplete()
        {
            SingletonObject<SoundManager>.Instance.PlaySingle(mRightVoice, OnRightVoiceComplete);
        }

        private void OnRightVoiceComplete()
        {
            Singleton<EventManager>.Instance.TriigerEvent(CustomEvent.CARD_FEEDBACK_COMPLETE, "right");
        }

        public void ShowWrong()
        {
            ResetAll();
            WrongImage.gameObject.SetActive(true);
            WrongImage.transform.DOKill();
            WrongImage.transform.DOScale(1.0f, 0.5f).SetEase(Ease.OutBack);
            // This tween starts with the pop-in but waits 2 s, so the wrong image shrinks away
            // after showing; the right image stays until ResetAll.
            WrongImage.transform.DOScale(0.0f, 0.5f).SetEase(Ease.InBack).SetDelay(2.0f);
            SingletonObject<SoundManager>.Instance.PlaySingle(mWrongSFX, OnWrongComplete);
        }

        private void OnWrongComplete()
        {
            SingletonObject<SoundManager>.Instance.PlaySingle(mWrongVoice, OnWrongVoiceComplete);
        }

        private void OnWrongVoiceComplete()
        {
            Singleton<EventManager>.Instance.TriigerEvent(CustomEvent.CARD_FEEDBACK_COMPLETE, "wrong");
        }
    }
}
