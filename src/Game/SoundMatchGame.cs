/*
 * Runs a card game where each level plays a sound and sets the scan frame's expected card to that
 * sound's Id. Levels come from the shuffled ValueObjects, indexed by mCurrentLevel minus one, so
 * level 1 uses element 0. GameStart sets the frame's right card, plays an intro clip and then the
 * level sound, and shows the play and submit buttons. DoRight and DoWrong set the buttons for the
 * outcome, and NextLevel fades the cover out after advancing. Tracking is checked every frame
 * until the game is finished.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Game
{
    /// <summary>
    /// Pairs a level's sound with the card Id expected for it; Serializable lets arrays of it be
    /// edited in the inspector.
    /// </summary>
    [System.Serializable]
    public class SoundMatchGameVO
    {
        public AudioClip Sound;
        public string Id = string.Empty;
    }

    public class SoundMatchGame : CardGame
    {
        public static string NAME = "SoundMatchGame";

        public Button PlayButton;
        public GameObject Level;

        public ScanFrame Frame;

        public SoundMatchGameVO[] ValueObjects;

        // Use this for initialization
        void Start()
        {
            mFeedback = GetComponent<FeedbackHandler>();
            mFeedback.ResetAll();
            // Limits tracking to one image target at a time.
            ARController.SetMaxTrackImageTargets(1);
            InitGame();
        }

        // Update is called once per frame
        void Update()
        {
            if (!mGameFinished)
            {
                mTrackingHandler.CheckTrackTarget();
            }
            CheckQuit();
        }

        public void OnPlayButtonClicked()
        {
            // PlaySingle ignores the call if this clip is already playing, so repeated taps do not
            // restart it.
            SingletonObject<SoundManager>.Instance.PlaySingle(ValueObjects[mCurrentLevel - 1].Sound);
        }

        public void OnSubmitButtonClicked()
        {
            ShowAnswer();
        }

        public void OnNextButtonClicked()
        {
            NextLevel();
        }

        public void OnCloseButtonClicked()
        {
            Loading_Control.GO_Scene_Number = "CardPlay_GameMenu";
            SceneManager.LoadScene("Loading");
        }

        protected override void InitGame()
        {
            // Whole value objects are shuffled, so each sound keeps its Id while the level order
            // changes from run to run.
            ArrayUtility.ShuffleArray(ValueObjects);
            NextButton.gameObject.SetActive(false);
            PlayButton.gameObject.SetActive(false);
            SubmitButton.gameObject.SetActive(false);
            FinishPanel.SetActive(false);
            mGameFinished = false;
            ResetGame();
            Cover.FadeIn(OnFadeInComplete);
        }

        protected override void ResetGame()
        {
            base.ResetGame();
            Level.SetActive(false);
            mTrackingHandler.ResetTrackTarget();
            // mGameFinished picks between the finish panel and the level view; Level is hidden
            // first so only one of them shows.
            if (mGameFinished)
            {
                FinishPanel.SetActive(true);
            } else
            {
                Level.SetActive(true);
            }
        }

        protected override void GameStart()
        {
            if (mGameFinished)
            {
                // Once the game is finished, this shows and saves the score instead of starting a
                // level.
                FinishPanel.GetComponentInChildren<ScorePanelController>().ShowScore(mScore);
                SaveScore(NAME);
            } else
            {
                Frame.RightCards = new string[] { ValueObjects[mCurrentLevel - 1].Id };
                AudioClip clip = Resources.Load<AudioClip>("Music/SoundMatchGame");
                // Resources.Load returns null for a missing clip, and in that case the level
                // continues without the intro.
                if (clip)
                {
                    SingletonObject<SoundManager>.Instance.PlaySingle(clip, OnSoundComplete);
                } else
                {
                    OnSoundComplete();
                }
            }
        }

        protected override void ShowAnswer()
        {
            base.ShowAnswer();
            NextButton.gameObject.SetActive(false);
            SubmitButton.gameObject.SetActive(false);
            PlayButton.gameObject.SetActive(false);
        }

        private void OnSoundComplete()
        {
            NextButton.gameObject.SetActive(false);
            SubmitButton.gameObject.SetActive(true);
            PlayButton.gameObject.SetActive(true);
            ShowButton(PlayButton.gameObject);
            ShowButton(SubmitButton.gameObject);
            SingletonObject<SoundManager>.Instance.PlaySingle(ValueObjects[mCurrentLevel - 1].Sound);
        }

        protected override void NextLevel()
        {
            base.NextLevel();
            // The level advances after base.NextLevel, so the base runs with the old number. After
            // level 1 this becomes 2, and the next GameStart uses ValueObjects[1].
            mCurrentLevel ++;
            Debug.LogFormat("<color=yellow>NextLevel: {0}</color>", mCurrentLevel);
            NextButton.gameObject.SetActive(false);
            SubmitButton.gameObject.SetActive(false);
            PlayButton.gameObject.SetActive(false);
            Cover.FadeOut(OnFadeOutComplete);
        }

        protected override void DoRight()
        {
            base.DoRight();
            if (IsLastLevel)
            {
                NextButton.gameObject.SetActive(false);
                SubmitButton.gameObject.SetActive(false);
                PlayButton.gameObject.SetActive(false);
                // Invoke finds GameFinish by name after 2 seconds, so renaming that method
                // silently stops the game from finishing.
                Invoke("GameFinish", 2.0f);
            } else
            {
                NextButton.gameObject.SetActive(true);
                SubmitButton.gameObject.SetActive(false);
                PlayButton.gameObject.SetActive(false);
                ShowButton(NextButton.gameObject);
                SingletonObject<SoundManager>.Instance.PlaySingle(mNextVoice);
            }
        }

        protected override void DoWrong()
        {
            base.DoWrong();
            NextButton.gameObject.SetActive(false);
            // A wrong answer re-enables replay and submit so the same level can be tried again.
            SubmitButton.gameObject.SetActive(true);
            PlayButton.gameObject.SetActive(true);
            ShowButton(PlayButton.gameObject);
            ShowButton(SubmitButton.gameObject);
            CalculateScore();
        }
    }
}
