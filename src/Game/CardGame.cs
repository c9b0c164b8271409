using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Game
{
    /// <summary>
    /// Base of the card games: levels behind a fading cover, answers checked in the scan frames,
    /// feedback, then the finish panel with the score.
    /// </summary>
    public class CardGame : MonoBehaviour
    {
        public Button NextButton;
        public Button SubmitButton;
        public GameObject FinishPanel;
        public Cover Cover;
        /// <summary>
        /// Number of levels; also the full score.
        /// </summary>
        public int MaxLevel;

        protected FeedbackHandler mFeedback;
        protected TrackingHandler mTrackingHandler;
        protected AudioClip mNextVoice;
        protected bool mGameFinished;
        protected int mCurrentLevel = 1;
        protected int mScore;

        private int mWrongCount;

        protected bool IsLastLevel
        {
            get { return mCurrentLevel == MaxLevel; }
        }

        protected virtual void Awake()
        {
            mScore = MaxLevel;
            mTrackingHandler = new TrackingHandler();
            mTrackingHandler.Init();
            mNextVoice = Resources.Load<AudioClip>("Music/VoiceNext");
            Singleton<EventManager>.Instance.AttachEvent(CustomEvent.CARD_FEEDBACK_COMPLETE, OnCardFeedbackComplete);
            Singleton<EventManager>.Instance.AttachEvent(CustomEvent.CLOSE_DEVICE_CAMERA, OnCloseDeviceCamera);
        }

        protected virtual void OnDestroy()
        {
            Singleton<EventManager>.Instance.DetachEvent(CustomEvent.CARD_FEEDBACK_COMPLETE, OnCardFeedbackComplete);
            Singleton<EventManager>.Instance.DetachEvent(CustomEvent.CLOSE_DEVICE_CAMERA, OnCloseDeviceCamera);
            mTrackingHandler.Destroy();
        }

        protected virtual void InitGame()
        {
        }

        protected virtual void ResetGame()
        {
            mFeedback.ResetAll();
        }

        protected virtual void GameStart()
        {
        }

        /// <summary>
        /// Right only when every scan frame in the scene has its answer.
        /// </summary>
        protected virtual void ShowAnswer()
        {
            bool isRight = true;
            foreach (GameObject o in GameObject.FindGameObjectsWithTag("ScanFrame"))
            {
                if (!o.GetComponent<ScanFrame>().GetAnswer())
                {
                    isRight = false;
                    break;
                }
            }

            if (isRight)
            {
                mFeedback.ShowRight();
            } else
            {
                mFeedback.ShowWrong();
            }
        }

        protected virtual void NextLevel()
        {
        }

        protected virtual void DoRight()
        {
        }

        protected virtual void DoWrong()
        {
            mWrongCount++;
        }

        protected void CheckQuit()
        {
            // The back key on Android arrives as Escape.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Loading_Control.GO_Scene_Number = "CardPlay_GameMenu";
                SceneManager.LoadScene("Loading");
            }
        }

        /// <summary>
        /// Pops the button in from nothing.
        /// </summary>
        protected void ShowButton(GameObject button)
        {
            button.transform.localScale = Vector3.zero;
            button.transform.DOScale(1.0f, 0.5f).SetEase(Ease.OutBack);
        }

        protected void OnFadeInComplete()
        {
            GameStart();
        }

        /// <summary>
        /// The cover is up: the next level (or the finish panel) is set up behind it, then shown.
        /// </summary>
        protected void OnFadeOutComplete()
        {
            ResetGame();
            Cover.FadeIn(OnFadeInComplete);
        }

        /// <summary>
        /// Keeps the best score under name.
        /// </summary>
        protected void SaveScore(string name)
        {
            if (mScore > PlayerPrefs.GetInt(name))
            {
                PlayerPrefs.SetInt(name, mScore);
            }
        }

        /// <summary>
        /// One point off the full score for each wrong answer so far, never below 0.
        /// </summary>
        protected void CalculateScore()
        {
            mScore = Mathf.Max(MaxLevel - mWrongCount, 0);
        }

        /// <summary>
        /// Called by name through Invoke.
        /// </summary>
        protected void GameFinish()
        {
            mGameFinished = true;
            Cover.FadeOut(OnFadeOutComplete);
        }

        private void OnCardFeedbackComplete(object data)
        {
            string result = data as string;
            if (result == "right")
            {
                DoRight();
            } else if (result == "wrong")
            {
                DoWrong();
            }
        }

        private void OnCloseDeviceCamera(object data)
        {
            ARController.CloseDeviceCamera();
        }
    }
}
