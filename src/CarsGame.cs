/*
 * Drives one card in the matching game. During the preview it holds the card open through the
 * Animator. During play it turns on a click, reports its pair and property numbers to
 * CarGameSystem, turns back when told of a mismatch and locks once its pair is matched. Turning
 * and turning back each last 0.2 s, timed by TimesEndss and mirrored into the animator's TimesEnds
 * float, which CarGameSystem reads.
 */
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[System.Serializable]
public class CarsGame : MonoBehaviour
{
	public int PairNumber = 0;
	public int Properties_Number = 0;
	private Animator anims;
	public Camera Cameras;
	private bool IsTouchs = false;
	/// <summary>
	/// Flip timer: 0.2 when idle, counting down while a turn or turn-back runs.
	/// </summary>
	private float TimesEndss;
	/// <summary>
	/// Set once this card's pair is matched; the card then ignores clicks and turn-back.
	/// </summary>
	public bool IsBinGoBool = false;
	private float NoTurnDeltTimes;
	private float StartRotationY = 0;
	public GameObject Touch_Sound;


	
	public virtual void Start()
	{
		Touch_Sound = GameObject.Find("Touch_Button_Card");
		Cameras = GameObject.Find("CardCamera").GetComponent<Camera>();
		anims = gameObject.GetComponent<Animator>();
		TimesEndss = 0.2f;
		StartRotationY = 0;
	}
	
	public virtual void Update()
	{
		if ((CarGameSystem.IsPlayGames))
		{
			this.StartPlayGameFunction();
		}
		if ((CarGameSystem.Is_Look_Card_Time && !anims.GetBool("LookOpen")))
		{
			anims.SetBool("LookOpen", true);
		}
		if ((!CarGameSystem.Is_Look_Card_Time))
		{
			if ((anims.GetBool("LookOpen")))
			{
				anims.SetBool("LookOpen", false);
			}
			anims.SetBool("Look_Card_Time_End", true);
		}
	}
	
	public virtual void StartPlayGameFunction()
	{
		if ((anims.GetBool("TouchTurn")))
		{
			if (!(anims.GetFloat("TimesEnds") <= 0))
			{
				TimesEndss -= Time.deltaTime;
				anims.SetFloat("TimesEnds", TimesEndss);
			}
			if ((!(anims.GetFloat("TimesEnds") > 0)))
			{
				anims.SetBool("TouchTurn", false);
				TimesEndss = 0.2f;
			}
		}
		if ((anims.GetBool("NoTurn") && !IsBinGoBool))
		{
			if ((!(anims.GetFloat("TimesEnds") <= 0)))
			{
				TimesEndss -= Time.deltaTime;
				anims.SetFloat("TimesEnds", TimesEndss);
			}
			if ((!(anims.GetFloat("TimesEnds") > 0)))
			{
				// The first card to finish turning back resets the global turn count, so new
				// clicks are allowed.
				if (CarGameSystem.TouchNumberOfTimes == 3)
				{
					CarGameSystem.TouchNumberOfTimes = 0;
				}
				TimesEndss = 0.2f;
				anims.SetBool("NoTurn", false);
				IsTouchs = false;
			}
		}
		RaycastHit hit = new RaycastHit();
		Ray ray = Cameras.ScreenPointToRay(Input.mousePosition);
		// A click counts only on this card, with fewer than two cards turned, no flip running
		// (TimesEndss still at its idle 0.2), no cooldown and no pending match.
		if ((Physics.Raycast(ray, out hit, 1000f) && Input.GetMouseButtonDown(0) && CarGameSystem.TouchNumberOfTimes < 2 && !IsBinGoBool && TimesEndss == 0.2f && !(CarGameSystem.DelTimes > 0) && !(CarGameSystem.Touch_Card_Delat_Time > 0) && Input.GetMouseButtonDown(0) && (hit.transform.gameObject == gameObject && !IsTouchs && CarGameSystem.IsBinGoNumber == 0)))
		{
			Touch_Sound.GetComponent<AudioSource>().Play();
			anims.SetBool("TouchTurn", true);
			IsTouchs = true;
			CarGameSystem.TouchNumberOfTimes++;
			NoTurnDeltTimes = 0.2f;
			// The collider stays off while the card is turned, so a raycast cannot hit it again.
			GetComponent<Collider>().enabled = false;
			CarGameSystem.Touch_Card_Delat_Time = 0.2f;
			if ((CarGameSystem.TouchNumberOfTimes == 1))
			{
				anims.SetFloat("TimesEnds", TimesEndss);
				CarGameSystem.TouchOneObjNumber = PairNumber;
				CarGameSystem.Properties_Number_1 = Properties_Number;
				CarGameSystem.anims1 = anims;
			}
			else
			{
				if ((CarGameSystem.TouchNumberOfTimes == 2))
				{
					anims.SetFloat("TimesEnds", TimesEndss);
					CarGameSystem.TouchTowObjNumber = PairNumber;
					CarGameSystem.Properties_Number_2 = Properties_Number;
					CarGameSystem.anims2 = anims;
				}
			}
		}
		// On a mismatch, waits NoTurnDeltTimes (0.2 s), then turns back and restores the collider.
		if ((CarGameSystem.TouchNumberOfTimes == 3 && !IsBinGoBool && IsTouchs))
		{
			if ((!(NoTurnDeltTimes <= 0)))
			{
				NoTurnDeltTimes -= Time.deltaTime;
			}
			else
			{
				if ((!(NoTurnDeltTimes > 0)))
				{
					anims.SetBool("NoTurn", true);
					GetComponent<Collider>().enabled = true;
				}
			}
		}
		if ((CarGameSystem.IsBinGoNumber == PairNumber && !IsBinGoBool && IsTouchs))
		{
			IsBinGoBool = true;
		}
	}
}
