/*
 * Runs a timed card-matching round. A preview shows the cards; then the player turns them two at a
 * time until every pair is found or the countdown reaches zero. After that, a star rating is shown
 * and saved, and a replay button appears. Per-card scripts (CarsGame) write the turned cards' pair
 * numbers, property numbers and animators into the static fields here, and StartPlayGameFunction
 * reads them to judge a match or a mismatch. Animation events on CardTimeAnimator move the preview
 * along through playcardgame and Is_LookTime_Animator. CardGameInitialization clears the board,
 * and the next Update rebuilds it through CardShuffle.
 */
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[System.Serializable]
public class CarGameSystem : MonoBehaviour
{
	public Camera Cameras;	
	[System.NonSerialized]
	public static int TouchNumberOfTimes = 0;
	[System.NonSerialized]
	public static int TouchOneObjNumber = 0;
	[System.NonSerialized]
	public static int TouchTowObjNumber = 0;
	[System.NonSerialized]
	public static Animator anims1;
	[System.NonSerialized]
	public static Animator anims2;
	[System.NonSerialized]
	public static int IsBinGoNumber = 0;
	private float IsBinGoNumber_Deltime;
	[System.NonSerialized]
	public static int Properties_Number_1;
	[System.NonSerialized]
	public static int Properties_Number_2;
	public AudioSource noAnsAudio;
	public AudioSource yesAnsAudio;
	public AudioSource WinAudio;
	public AudioSource backgroudAudio;
	/// <summary>
	/// Seconds left before the results screen appears once the round ends.
	/// </summary>
	private float WinDelatTime;
	private bool Is_Play_Win_Audio = false;
	public GameObject[] AllCards;
	public GameObject[] AllCards2;
	private int CardsNumbers = 0;
	private int s;
	private int ReCardNumbers = 0;
	public GameObject[] ScenceCards;
	public Transform[] CardPositions;
	private int CardPositions_Length;
	/// <summary>
	/// Shuffled permutation of position indices; entry q is where scene card q is placed.
	/// </summary>
	private int[] CardPositionsRange;
	private int thisPositionNumber = 0;
	private bool IsPlayingNoAnsAudio = false;
	/// <summary>
	/// Pause after a mismatch, counted once both flips finish, before the cards are told to turn
	/// back.
	/// </summary>
	private float NoTurndelTimes = 0.5f;
	[System.NonSerialized]
	public static float DelTimes = 0f;
	[System.NonSerialized]
	public static bool IsPlayGames = false;
	/// <summary>
	/// Delay between the end of the preview and IsPlayGames being set.
	/// </summary>
	private float Start_PlayGames_Deltime;
	/// <summary>
	/// Lets the playcardgame flag start the preview only once after Start.
	/// </summary>
	private bool Touch_Start_Open = false;
	public GUITexture RePlayGUI;
	public GUITexture GameOverGUI;
	public GUITexture EndGUI;
	public GUIText passnumber;
	public GUITexture[] passstar;
	public GUITexture passtext;
	public Texture[] passtexttexture;
	/// <summary>
	/// Pairs found this round; the round is complete at CardPositions_Length / 2.
	/// </summary>
	private int YesCardNumber = 0;
	private bool IsCardShuffle = false;
	public GUITexture AudioGUI;
	public Texture[] AudioTexture;
	private bool AudioOpen = false;
	public GUIText TimeText;
	public float GameTimes;
	private float Countdown_GameTimes;
	private int TextTime;
	/// <summary>
	/// Screen size relative to 1024x768, used to scale the audio button's press effect.
	/// </summary>
	private Vector2 Proportions = new Vector2(0, 0);
	/// <summary>
	/// Set to 1 while the audio button is held, so the grow and shrink steps stay balanced.
	/// </summary>
	private int Is_Hover = 0;
	[System.NonSerialized]
	public static float Touch_Card_Delat_Time = 0f;
	[System.NonSerialized]
	public static bool Is_Look_Card_Time = false;
	public Animator LookTimeAnim;
	[System.NonSerialized]
	public static int Is_LookTime_Animator = 0;
	private bool openmusic;
	private int p;
	public GameObject getmusic;
	private int roundedRestSecondst, displaySecondst, displayMinutest;
	public GameObject Get_Parent_Object;
	public AudioSource Touch_Sound;


	
	public virtual void Start()
	{
		Countdown_GameTimes = GameTimes;
		CardPositions_Length = CardPositions.Length;
		ScenceCards = new GameObject[CardPositions_Length];
		CardPositionsRange = new int[CardPositions_Length];
		// CardGameInitialization sets IsPlayGames to true, so it is cleared again just below; play
		// begins only after the preview.
		this.CardGameInitialization();
		IsPlayGames = false;
		Is_Look_Card_Time = false;
		Proportions.x = Screen.width / 1024f;
		Proportions.y = Screen.height / 768f;
		AudioListener.volume = 1;
		Touch_Start_Open = false;
		Is_LookTime_Animator = 0;
		openmusic = true;
		for (p = 0; p < passstar.Length; p++)
		{
			passstar[p].enabled = false;
		}
	}
	
	/// <summary>
	/// Ends the preview: hides its animation, arms the 0.2 s start delay and the 1 s results delay,
	/// and moves the state to 3 so Update counts down to play.
	/// </summary>
	public virtual void Look_Card_Time_Ends_Function()
	{
		Is_Look_Card_Time = false;
		Start_PlayGames_Deltime = 0.2f;
		WinDelatTime = 1;
		LookTimeAnim.gameObject.SetActive(false);
		Is_LookTime_Animator = 3;
	}
	
	public virtual void Update()
	{
		// Counts the click cooldown down to zero or just below.
		if (!(Touch_Card_Delat_Time <= 0))
		{
			Touch_Card_Delat_Time -= Time.deltaTime;
		}
		// Pressing the audio button enlarges its inset by 10 scaled pixels each way and shifts it
		// back by 5, keeping it centred; a release anywhere undoes this.
		if (AudioGUI.HitTest(Input.mousePosition) && (Input.GetMouseButtonDown(0) && Is_Hover == 0))
		{
			Is_Hover = 1;
			Rect inset = AudioGUI.pixelInset;
			inset.width = inset.width + (10f * Proportions.x);
			inset.height = inset.height + (10f * Proportions.y);
			inset.x = inset.x - (5f * Proportions.x);
			inset.y = inset.y - (5f * Proportions.y);
			AudioGUI.pixelInset = inset;
		}
		else
		{
			if ((Input.GetMouseButtonUp(0) && Is_Hover == 1))
			{
				Is_Hover = 0;
				Rect inset = AudioGUI.pixelInset;
				inset.width = inset.width - (10f * Proportions.x);
				inset.height = inset.height - (10f * Proportions.y);
				inset.x = inset.x + (5f * Proportions.x);
				inset.y = inset.y + (5f * Proportions.y);
				AudioGUI.pixelInset = inset;
			}
		}
		// The sound toggle works only during the preview or play. Texture 0 means sound on: the
		// click sound plays first, and then every source, the click sound included, is muted.
		if (AudioGUI.HitTest(Input.mousePosition) && Input.GetMouseButtonDown(0))
		{
			if ((Is_Look_Card_Time || IsPlayGames))
			{
				if (AudioGUI.texture == AudioTexture[0])
				{
					Touch_Sound.Play();
					openmusic = false;
					AudioGUI.texture = AudioTexture[1];
					noAnsAudio.mute = true;
					yesAnsAudio.mute = true;
					WinAudio.mute = true;
					backgroudAudio.mute = true;
					Touch_Sound.mute = true;
				}
				else
				{
					if (AudioGUI.texture == AudioTexture[1])
					{
						openmusic = true;
						AudioGUI.texture = AudioTexture[0];
						noAnsAudio.mute = false;
						yesAnsAudio.mute = false;
						WinAudio.mute = false;
						backgroudAudio.mute = false;
						Touch_Sound.mute = false;
					}
				}
			}
		}
		// The preview begins when CardTimeAnimator's animation event sets playcardgame; clearing
		// the flag consumes it once.
		if (((CardTimeAnimator.playcardgame && !IsPlayGames) && !Is_Look_Card_Time) && !Touch_Start_Open)
		{
			Touch_Start_Open = true;
			TimeText.gameObject.SetActive(true);
			TimeText.text = string.Format("{0:00}:{1:00}",displayMinutest , displaySecondst);
			Is_Look_Card_Time = true;
			LookTimeAnim.gameObject.SetActive(true);
			CardTimeAnimator.playcardgame = false;
		}
		// Consumes the end-of-preview animation event; moving to state 2 first keeps the handler
		// from running twice.
		if (Is_LookTime_Animator == 1)
		{
			Is_LookTime_Animator = 2;
			this.Look_Card_Time_Ends_Function();
		}
		// Pressing the end button shrinks it. Releasing over it hides it and drops the preview
		// state to 0, which halts the start countdown below.
		if (EndGUI.HitTest(Input.mousePosition) && Input.GetMouseButtonDown(0))
		{
			EndGUI.transform.localScale = new Vector3(0.01f, 0.01f, 0);
		}
		else
		{
			if ((EndGUI.HitTest(Input.mousePosition) && Input.GetMouseButtonUp(0)))
			{
				Is_LookTime_Animator = 0;
				EndGUI.transform.localScale = new Vector3(0, 0, 0);
			}
		}
		// After the preview, waits out Start_PlayGames_Deltime (0.2 s) and then enables play.
		if ((!(Start_PlayGames_Deltime <= 0) && !Is_Look_Card_Time) && Is_LookTime_Animator == 3)
		{
			Start_PlayGames_Deltime -= Time.deltaTime;
		}
		else
		{
			if (((!(Start_PlayGames_Deltime > 0) && !Is_Look_Card_Time) && Is_LookTime_Animator == 3))
			{
				IsPlayGames = true;
			}
		}
		// Replay is accepted only after the results appear (WinDelatTime spent), once the round
		// has ended and while no preview runs. It rebuilds the board and restarts the preview
		// directly, with state 0 so the end animation event drives the next start.
		if ((!(WinDelatTime > 0) && RePlayGUI.HitTest(Input.mousePosition)) && Input.GetMouseButtonDown(0))
		{
			if ((YesCardNumber == (CardPositions_Length / 2) || !(Countdown_GameTimes > 0)))
			{
				if (!Is_Look_Card_Time)
				{
					IsBinGoNumber = 0;
					this.CardGameInitialization();
					Touch_Sound.Play();
					GameOverGUI.gameObject.SetActive(false);
					RePlayGUI.gameObject.SetActive(false);
					WinDelatTime = 1;
					Is_Play_Win_Audio = false;
					WinAudio.Stop();
					Is_Look_Card_Time = true;
					TimeText.text = string.Format("{0:00}:{1:00}", displayMinutest, displaySecondst);
					LookTimeAnim.gameObject.SetActive(true);
					Is_LookTime_Animator = 0;
					for (p = 0; p < passstar.Length; p++)
					{
						passstar[p].enabled = false;
					}
				}
			}
		}
		// While the results delay runs, the background and win sounds follow the sound toggle;
		// afterwards the results branch mutes the background.
		if (openmusic && !(WinDelatTime <= 0))
		{
			backgroudAudio.mute = false;
			WinAudio.mute = false;
		}
		else
		{
			if (!openmusic && !(WinDelatTime <= 0))
			{
				backgroudAudio.mute = true;
				WinAudio.mute = true;
			}
		}
		// Play runs only while pairs remain, time remains and no preview is shown.
		if ((((IsPlayGames && YesCardNumber < (CardPositions_Length / 2)) && !(Countdown_GameTimes <= 0)) && !Is_Look_Card_Time))
		{
			this.StartPlayGameFunction();
		}
		// The round ends when every pair is found or the countdown runs out (reaches zero). The rating
		// branch then runs each frame; it only enables stars, so a higher result never turns lower
		// ones off.
		if ((YesCardNumber == (CardPositions_Length / 2) || !(Countdown_GameTimes > 0)))
		{
			passnumber.text = YesCardNumber.ToString();
			// Stars by pairs found: 11 or more gives five, 9–10 four, 7–8 three, 5–6 two, 3–4 one
			// and under 3 none, and the star count is saved under "cardnumber". For example, 8
			// pairs selects passtexttexture[3], enables stars 0–2 and saves 3.
			if (YesCardNumber >= 11)
			{
				passtext.texture = passtexttexture[5];
				passstar[4].enabled = true;
				passstar[3].enabled = true;
				passstar[2].enabled = true;
				passstar[1].enabled = true;
				passstar[0].enabled = true;
				PlayerPrefs.SetInt("cardnumber", 5);
			}
			else
			{
				if (YesCardNumber == 10 || YesCardNumber == 9)
				{
					passtext.texture = passtexttexture[4];
					passstar[3].enabled = true;
					passstar[2].enabled = true;
					passstar[1].enabled = true;
					passstar[0].enabled = true;
					PlayerPrefs.SetInt("cardnumber", 4);
				}
				else
				{
					if (YesCardNumber == 8 || YesCardNumber == 7)
					{
						passtext.texture = passtexttexture[3];
						passstar[2].enabled = true;
						passstar[1].enabled = true;
						passstar[0].enabled = true;
						PlayerPrefs.SetInt("cardnumber", 3);
					}
					else
					{
						if (YesCardNumber == 6 || YesCardNumber == 5)
						{
							passtext.texture = passtexttexture[2];
							passstar[1].enabled = true;
							passstar[0].enabled = true;
							PlayerPrefs.SetInt("cardnumber", 2);
						}
						else
						{
							if (YesCardNumber == 4 || YesCardNumber == 3)
							{
								passtext.texture = passtexttexture[1];
								passstar[0].enabled = true;
								PlayerPrefs.SetInt("cardnumber", 1);
							}
							else
							{
								if (YesCardNumber < 3)
								{
									passtext.texture = passtexttexture[0];
									PlayerPrefs.SetInt("cardnumber", 0);
								}
							}
						}
					}
				}
			}
			// After the 1 s delay, the results and the replay button show. The win sound plays
			// once per round, guarded by Is_Play_Win_Audio, and play stops.
			if (!(WinDelatTime <= 0))
			{
				WinDelatTime -= Time.deltaTime;
			}
			else
			{
				if (!(WinDelatTime > 0))
				{
					GameOverGUI.gameObject.SetActive(true);
					RePlayGUI.gameObject.SetActive(true);
					if (!Is_Play_Win_Audio)
					{
						Is_Play_Win_Audio = true;
						WinAudio.Play();
						IsPlayGames = false;
					}
					backgroudAudio.mute = true;
				}
			}
		}
		// CardShuffle builds the board on the first frame after initialization. On other frames
		// each card is parented under Get_Parent_Object with worldPositionStays false, so its
		// instantiated position is kept as a local offset.
		if (IsCardShuffle)
		{
			this.CardShuffle();
		}
		else
		{
			for (int q = 0; q < CardPositions.Length; q++)
			{
				ScenceCards[q].transform.SetParent(Get_Parent_Object.transform, false);
			}
		}
	}
	
	/// <summary>
	/// Resets the counters, the timer and the turned-card state, destroys the previous board and
	/// flags a rebuild for the next Update.
	/// </summary>
	public virtual void CardGameInitialization()
	{
		TouchNumberOfTimes = 0;
		YesCardNumber = 0;
		thisPositionNumber = 0;
		CardsNumbers = 0;
		Countdown_GameTimes = GameTimes;
		// The shown time starts full, since the preview writes it before any countdown frame.
		displaySecondst = (int)GameTimes % 60;
		// For example, GameTimes 90 gives 1 minute 30 seconds, shown as 01:30.
		displayMinutest = (int)GameTimes / 60;
		NoTurndelTimes = .3f;
		DelTimes = 0;
		anims1 = null;
		anims2 = null;
		for (int q = 0; q < ScenceCards.Length; q++)
		{
			if (ScenceCards[q] != null)
			{
				Destroy(ScenceCards[q]);
				ScenceCards[q] = null;
			}
		}
		IsCardShuffle = true;
		IsPlayGames = true;
		GameOverGUI.gameObject.SetActive(false);
		RePlayGUI.gameObject.SetActive(false);
	}
	
	public virtual void CardShuffle()
	{
		int position;
		var repeated = false;
		thisPositionNumber = 0;
		// Draws a random permutation of position indices by rejection. A value already used in an
		// earlier slot is discarded, and the decrement makes the increment below retry the same
		// slot. With 4 positions, draws 2, 0, 2, 3, 1 fill the slots as 2, 0, 3, 1.
		while (thisPositionNumber < CardPositionsRange.Length)
		{
			position = Random.Range(0, CardPositions.Length);
			for (int w = 0; w < (thisPositionNumber); w++)
			{
				if (position == CardPositionsRange[w])
				{
					repeated = true;
				}
			}
			if (repeated)
			{
				repeated = false;
				thisPositionNumber--;
			}
			else
			{
				if (!repeated)
				{
					CardPositionsRange[thisPositionNumber] = position;
				}
			}
			thisPositionNumber++;
		}
		// Random starting prefab for pairs beyond the number of prefabs.
		ReCardNumbers = Random.Range(0, AllCards.Length);
		// Each iteration places one pair in two consecutive slots, q and q+1, from AllCards[i] and
		// AllCards2[i], so the position count must be even. The first AllCards.Length pairs use
		// each prefab once, in order; further pairs take prefabs from ReCardNumbers onward,
		// wrapping to 0. For example, 24 positions and 10 prefabs give pairs 0–9, then two more
		// from a random start such as 9 and 0.
		for (int q = 0; q < CardPositions.Length; q++)
		{
			if (CardsNumbers < AllCards.Length)
			{
				ScenceCards[q] = (GameObject)Instantiate(AllCards[CardsNumbers], CardPositions[CardPositionsRange[q]].position, AllCards[CardsNumbers].transform.rotation);
				q++;
				ScenceCards[q] = (GameObject)Instantiate(AllCards2[CardsNumbers], CardPositions[CardPositionsRange[q]].position, AllCards2[CardsNumbers].transform.rotation);
				CardsNumbers++;
			}
			else
			{
				if (CardsNumbers >= AllCards.Length)
				{
					ScenceCards[q] = (GameObject)Instantiate(AllCards[ReCardNumbers], CardPositions[CardPositionsRange[q]].position, AllCards[ReCardNumbers].transform.rotation);
					q++;
					ScenceCards[q] = (GameObject)Instantiate(AllCards2[ReCardNumbers], CardPositions[CardPositionsRange[q]].position, AllCards2[ReCardNumbers].transform.rotation);
					ReCardNumbers++;
					if (ReCardNumbers >= AllCards.Length)
					{
						ReCardNumbers = 0;
					}
				}
			}
		}
		IsCardShuffle = false;
	}
	
	public virtual void StartPlayGameFunction()
	{
		if (EndGUI.HitTest(Input.mousePosition) && Input.GetMouseButtonDown(0))
		{
			EndGUI.transform.localScale = new Vector3(0.01f, 0.01f, 0);
		}
		else
		{
			if ((EndGUI.HitTest(Input.mousePosition) && Input.GetMouseButtonUp(0)))
			{
				Is_LookTime_Animator = 0;
				EndGUI.transform.localScale = new Vector3(0, 0, 0);
			}
		}
		// TimeText is written before the display values are recomputed, so it shows the previous
		// frame's values. For example, 75.4 s left gives TextTime 75, shown as 01:15.
		if (!(Countdown_GameTimes <= 0))
		{
			Countdown_GameTimes -= Time.deltaTime;
			TextTime = (int)Countdown_GameTimes;
			TimeText.text = string.Format("{0:00}:{1:00}", displayMinutest, displaySecondst);
			roundedRestSecondst = Mathf.CeilToInt(TextTime);
			displaySecondst = roundedRestSecondst % 60;
			displayMinutest = (int)Mathf.Floor(roundedRestSecondst / 60);
		}
		// Mismatch: two cards are turned and their pair or property numbers differ. Once both
		// cards' flip timers reach zero, the error sound plays once. After NoTurndelTimes (0.3 s),
		// TouchNumberOfTimes becomes 3, which tells the cards to turn back, and DelTimes blocks
		// clicks for 0.2 s.
		if (((TouchOneObjNumber != TouchTowObjNumber && TouchNumberOfTimes == 2) || ((Properties_Number_1 - Properties_Number_2) != 0 && TouchNumberOfTimes == 2)))
		{
			if ((!(anims1.GetFloat("TimesEnds") > 0) && !(anims2.GetFloat("TimesEnds") > 0)))
			{
				if (!IsPlayingNoAnsAudio)
				{
					IsPlayingNoAnsAudio = true;
					noAnsAudio.Play();
				}
				if (!(NoTurndelTimes <= 0))
				{
					NoTurndelTimes -= Time.deltaTime;
				}
				else
				{
					if (!(NoTurndelTimes > 0))
					{
						TouchNumberOfTimes = 3;
						DelTimes = .2f;
						NoTurndelTimes = .3f;
						IsPlayingNoAnsAudio = false;
					}
				}
			}
		}
		else
		{
			// Match: once both flips finish, the attempt resets, the pair number is published in
			// IsBinGoNumber for 0.2 s so both cards lock, and the pair count rises.
			if ((((TouchOneObjNumber == TouchTowObjNumber && TouchNumberOfTimes == 2) && (Properties_Number_1 - Properties_Number_2) == 0) && !(anims1.GetFloat("TimesEnds") > 0) && !(anims2.GetFloat("TimesEnds") > 0)))
			{
				TouchNumberOfTimes = 0;
				yesAnsAudio.Play();
				IsBinGoNumber = TouchOneObjNumber;
				IsBinGoNumber_Deltime = 0.2f;
				YesCardNumber++;
			}
		}
		if (!(DelTimes <= 0))
		{
			DelTimes -= Time.deltaTime;
		}
		// Clearing IsBinGoNumber to 0 lets cards accept clicks again.
		if ((!(IsBinGoNumber_Deltime <= 0) && IsBinGoNumber > 0))
		{
			IsBinGoNumber_Deltime -= Time.deltaTime;
		}
		else
		{
			if ((!(IsBinGoNumber_Deltime > 0) && IsBinGoNumber > 0))
			{
				IsBinGoNumber = 0;
			}
		}
	}
}


/// <summary>
/// Forwards the preview animation's events to CarGameSystem through static state: Look_Time_start
/// starts the preview, and Look_Time_End reports its end.
/// </summary>
[System.Serializable]
public class CardTimeAnimator : MonoBehaviour
{
	[System.NonSerialized]
	public static bool playcardgame = false;

	
	public virtual void Start()
	{
		playcardgame = false;
	}
	
	public virtual void Look_Time_start()
	{
		playcardgame = true;
	}
	
	public virtual void Look_Time_End()
	{
		CarGameSystem.Is_LookTime_Animator = 1;
	}
}
