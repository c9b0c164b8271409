/*
 * Runs the player-dragged duck: while Startplay.startgo is set, touching the duck starts a drag
 * that turns it toward the pointer and moves it there, and trigger hits decide the outcome. Walls
 * move it to a spawn point and spawn duckgiddy without costing a life, while the waterwheel and a
 * biting fish cost one of five lives and send it back to its start. The static dieisRight pauses
 * control until DieContorl or GiddyContorl clears it, and passisRight stops Startplay's
 * animations. No lives left or a pass triggers Passjudgment, and the again button restarts play.
 */
using System;
using UnityEngine;

/// <summary>
/// Serializable health-bar settings; the constructor's pixel sizes belong to a 1024x768 layout that
/// GUIposition scales to the screen.
/// </summary>
[Serializable]
public class BloodGUIContorl
{
	public Texture2D bloodbarlighttexture;

	public Texture2D bloodbartexture;

	public float Value;

	public int bartexturew;

	public int bartextureh;

	public int barlighttexturew;

	public int barlighttextureh;

	public float x;

	public float y;

	public float lx;

	public float ly;

	public float tx;

	public float ty;

	public GUIStyle mystyle;

	public float w;

	public BloodGUIContorl()
	{
		bartexturew = 234;
		bartextureh = 46;
		barlighttexturew = 222;
		barlighttextureh = 8;
	}
}

[Serializable]
public class DuckContorl : MonoBehaviour
{
	public bool Is_PC;

	public SpriteRenderer ducksprite;

	public GameObject duckdie;

	public GameObject duckgiddy;

	public GUITexture passGUI;

	public GUITexture badGUI;

	public GUITexture againGUI;

	public AudioSource[] Allmusic;

	public AudioSource deathsound;

	public float angle;

	public float speed;

	private Vector3 startduckposition;

	/// <summary>
	/// True while a drag is in progress; cleared on mouse release, on every hit, on a dontmove
	/// trigger and in Passjudgment.
	/// </summary>
	private bool gomove;

	private bool passgood;

	private bool startposition;

	/// <summary>
	/// Set only by Passjudgment, so the again button responds only once a result is showing.
	/// </summary>
	private bool touchagain;

	/// <summary>
	/// Set by every wall, waterwheel or fish hit; it blocks further hits and dragging until a
	/// spawned timer object clears it.
	/// </summary>
	public static bool dieisRight;

	public static bool passisRight;

	public static bool giddyRight;

	public BloodGUIContorl bloodguicontorl;

	public GUITexture[] duckhead;

	public Texture[] duckheadtexture;

	/// <summary>
	/// Lives left: 5 at Start and on restart, lowered only by waterwheel and fish hits.
	/// </summary>
	private int ducklife;

	public Transform LookTarget;

	public GameObject MoveObj;

	public float movieSpeed;

	public GameObject wallobj;

	public GameObject getmusic;

	public GameObject[] spawnpoint;

	public float[] dic;

	public float dicmain;

	public AudioSource Touch_Sound;

	private int s;

	private int spawnpointnumber;

	private bool oneplaymusic;

	/// <summary>
	/// True only on a frame where a press begins: mouse-down on PC, or a single touch in the Began
	/// phase otherwise.
	/// </summary>
	private bool Is_Touch;

	public void Start()
	{
		giddyRight = false;
		dieisRight = false;
		gomove = false;
		startduckposition = MoveObj.transform.position;
		passgood = false;
		startposition = false;
		touchagain = false;
		passisRight = false;
		ducklife = 5;
		oneplaymusic = false;
	}

	public void Update()
	{
		if (Is_PC)
		{
			if (Input.GetMouseButtonDown(0))
			{
				Is_Touch = true;
			}
			else
			{
				Is_Touch = false;
			}
		}
		else
		{
			// Is_Touch is updated only when fewer than two touches are down; with two or more it
			// keeps last frame's value.
			for (int i = 0; i < Input.touchCount; i++)
			{
				if (Input.touchCount < 2)
				{
					if (Input.GetTouch(i).phase == TouchPhase.Began)
					{
						Is_Touch = true;
					}
					else
					{
						Is_Touch = false;
					}
				}
			}
		}
		if (Startplay.startgo)
		{
			Vector3 pointer = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit raycastHit = default(RaycastHit);
			if (!dieisRight)
			{
				ducksprite.enabled = true;
				// A drag starts only on a press-begin frame whose ray first hits an object tagged
				// duck; after that, gomove keeps it going without further hits.
				if (Physics.Raycast(ray, out raycastHit, 1000000000f) && Is_Touch && raycastHit.collider.transform.tag == "duck")
				{
					gomove = true;
					Touch_Sound.Play();
				}
				if (gomove)
				{
					LookTarget.position = new Vector3(pointer.x, pointer.y, MoveObj.transform.position.z);
					// The duck moves only when the pointer is more than 15 units away, and then
					// jumps straight onto it: 20 units away it moves, 10 away it stays, so it
					// follows in steps.
					if (!(Vector3.Distance(MoveObj.transform.position, LookTarget.position) <= 15f))
					{
						MoveObj.transform.rotation = Quaternion.LookRotation(LookTarget.position - MoveObj.transform.position);
						// When the new rotation's y is within 0.2 degrees of zero, y is forced to
						// 90 if x is at least 269, or to 270 if x is at most 91.
						if (!(MoveObj.transform.eulerAngles.x < 269f) && !(MoveObj.transform.eulerAngles.y < -0.2f) && !(MoveObj.transform.eulerAngles.y > 0.2f))
						{
							Vector3 eulerAngles = MoveObj.transform.eulerAngles;
							eulerAngles.y = 90f;
							MoveObj.transform.eulerAngles = eulerAngles;
						}
						else if (!(MoveObj.transform.eulerAngles.x > 91f) && !(MoveObj.transform.eulerAngles.y < -0.2f) && !(MoveObj.transform.eulerAngles.y > 0.2f))
						{
							Vector3 eulerAngles2 = MoveObj.transform.eulerAngles;
							eulerAngles2.y = 270f;
							MoveObj.transform.eulerAngles = eulerAngles2;
						}
						// x and y are written separately, so the duck keeps its z depth.
						Vector3 position = MoveObj.transform.position;
						position.x = pointer.x;
						MoveObj.transform.position = position;
						Vector3 position2 = MoveObj.transform.position;
						position2.y = pointer.y;
						MoveObj.transform.position = position2;
					}
					// The drag ends on mouse-button release, read whether or not Is_PC is set.
					if (Input.GetMouseButtonUp(0))
					{
						gomove = false;
					}
				}
			}
		}
		else if (!Startplay.startgo && dieisRight)
		{
			MoveObj.transform.position = startduckposition;
			MoveObj.transform.Rotate(0f, 0f, 360f);
		}
		// Runs once, on the first frame: records the start position and sets the pose x 270, y 90,
		// z 0, the same pose restored after a waterwheel or fish hit.
		if (!startposition)
		{
			startduckposition = MoveObj.transform.position;
			Vector3 eulerAngles3 = MoveObj.transform.eulerAngles;
			eulerAngles3.x = 270;
			MoveObj.transform.eulerAngles = eulerAngles3;
			Vector3 eulerAngles4 = MoveObj.transform.eulerAngles;
			eulerAngles4.y = 90;
			MoveObj.transform.eulerAngles = eulerAngles4;
			Vector3 eulerAngles5 = MoveObj.transform.eulerAngles;
			eulerAngles5.z = 0;
			MoveObj.transform.eulerAngles = eulerAngles5;
			startposition = true;
		}
		// Runs every frame while the result holds, until the again button resets ducklife and
		// passgood.
		if (ducklife == 0 || passgood)
		{
			Passjudgment(ducklife, passgood);
		}
		if (ducklife == 0 && !Buttoncontorl.touchmusiccon && !oneplaymusic)
		{
			oneplaymusic = true;
			Allmusic[4].Play();
		}
		// Restart: hides the result screens, resumes play, keeps the position Passjudgment set as
		// the start and applies the mute choice again to every track.
		if (Input.GetMouseButtonDown(0) && againGUI.HitTest(Input.mousePosition) && touchagain)
		{
			againGUI.enabled = false;
			passGUI.enabled = false;
			badGUI.enabled = false;
			passisRight = false;
			passgood = false;
			giddyRight = false;
			bloodguicontorl.Value = 5f;
			startduckposition = MoveObj.transform.position;
			Startplay.startgo = true;
			touchagain = false;
			oneplaymusic = false;
			for (int i2 = 0; i2 < Allmusic.Length; i2++)
			{
				if (!Buttoncontorl.touchmusiccon)
				{
					Allmusic[i2].mute = false;
				}
				else
				{
					Allmusic[i2].mute = true;
				}
			}
			for (int j = 0; j < duckhead.Length; j++)
			{
				duckhead[j].texture = duckheadtexture[0];
			}
			ducklife = 5;
		}
		// With five heads, ducklife 4 marks head 4, then 3 marks head 3; marked heads stay marked
		// until restart, and ducklife 5 matches none.
		for (int k = 0; k < duckhead.Length; k++)
		{
			if (ducklife == k)
			{
				duckhead[k].texture = duckheadtexture[1];
			}
		}
	}

	/// <summary>
	/// Hit branches need !dieisRight, so one hit is handled until the timer clears it; pass and
	/// dontmove are checked regardless.
	/// </summary>
	public void OnTriggerEnter(Collider other)
	{
		// A wall hit sends the duck to the matching spawn point, wall1 to index 0 through wall4 to
		// index 3, copying that point's x and y angles and zeroing z.
		if (other.GetComponent<Collider>().transform.tag == "wall1" && !dieisRight)
		{
			if (ducklife > 0)
			{
				UnityEngine.Object.Instantiate(duckgiddy, MoveObj.transform.position, duckdie.transform.rotation);
				MoveObj.transform.position = spawnpoint[0].transform.position;
				Vector3 eulerAngles = MoveObj.transform.eulerAngles;
				eulerAngles.x = spawnpoint[0].transform.eulerAngles.x;
				MoveObj.transform.eulerAngles = eulerAngles;
				Vector3 eulerAngles2 = MoveObj.transform.eulerAngles;
				eulerAngles2.y = spawnpoint[0].transform.eulerAngles.y;
				MoveObj.transform.eulerAngles = eulerAngles2;
				Vector3 eulerAngles3 = MoveObj.transform.eulerAngles;
				eulerAngles3.z = 0;
				MoveObj.transform.eulerAngles = eulerAngles3;
				dieisRight = true;
				ducksprite.enabled = false;
				gomove = false;
				if (!Buttoncontorl.touchmusiccon)
				{
					Allmusic[3].Play();
				}
			}
		}
		else if (other.GetComponent<Collider>().transform.tag == "wall2" && !dieisRight)
		{
			if (ducklife > 0)
			{
				UnityEngine.Object.Instantiate(duckgiddy, MoveObj.transform.position, duckdie.transform.rotation);
				MoveObj.transform.position = spawnpoint[1].transform.position;
				Vector3 eulerAngles4 = MoveObj.transform.eulerAngles;
				eulerAngles4.x = spawnpoint[1].transform.eulerAngles.x;
				MoveObj.transform.eulerAngles = eulerAngles4;
				Vector3 eulerAngles5 = MoveObj.transform.eulerAngles;
				eulerAngles5.y = spawnpoint[1].transform.eulerAngles.y;
				MoveObj.transform.eulerAngles = eulerAngles5;
				Vector3 eulerAngles6 = MoveObj.transform.eulerAngles;
				eulerAngles6.z = 0;
				MoveObj.transform.eulerAngles = eulerAngles6;
				dieisRight = true;
				ducksprite.enabled = false;
				gomove = false;
				if (!Buttoncontorl.touchmusiccon)
				{
					Allmusic[3].Play();
				}
			}
		}
		else if (other.GetComponent<Collider>().transform.tag == "wall3" && !dieisRight)
		{
			if (ducklife > 0)
			{
				UnityEngine.Object.Instantiate(duckgiddy, MoveObj.transform.position, duckdie.transform.rotation);
				MoveObj.transform.position = spawnpoint[2].transform.position;
				Vector3 eulerAngles7 = MoveObj.transform.eulerAngles;
				eulerAngles7.x = spawnpoint[2].transform.eulerAngles.x;
				MoveObj.transform.eulerAngles = eulerAngles7;
				Vector3 eulerAngles8 = MoveObj.transform.eulerAngles;
				eulerAngles8.y = spawnpoint[2].transform.eulerAngles.y;
				MoveObj.transform.eulerAngles = eulerAngles8;
				Vector3 eulerAngles9 = MoveObj.transform.eulerAngles;
				eulerAngles9.z = 0;
				MoveObj.transform.eulerAngles = eulerAngles9;
				dieisRight = true;
				ducksprite.enabled = false;
				gomove = false;
				if (!Buttoncontorl.touchmusiccon)
				{
					Allmusic[3].Play();
				}
			}
		}
		else if (other.GetComponent<Collider>().transform.tag == "wall4" && !dieisRight)
		{
			if (ducklife > 0)
			{
				UnityEngine.Object.Instantiate(duckgiddy, MoveObj.transform.position, duckdie.transform.rotation);
				MoveObj.transform.position = spawnpoint[3].transform.position;
				Vector3 eulerAngles10 = MoveObj.transform.eulerAngles;
				eulerAngles10.x = spawnpoint[3].transform.eulerAngles.x;
				MoveObj.transform.eulerAngles = eulerAngles10;
				Vector3 eulerAngles11 = MoveObj.transform.eulerAngles;
				eulerAngles11.y = spawnpoint[3].transform.eulerAngles.y;
				MoveObj.transform.eulerAngles = eulerAngles11;
				Vector3 eulerAngles12 = MoveObj.transform.eulerAngles;
				eulerAngles12.z = 0;
				MoveObj.transform.eulerAngles = eulerAngles12;
				dieisRight = true;
				ducksprite.enabled = false;
				gomove = false;
				if (!Buttoncontorl.touchmusiccon)
				{
					Allmusic[3].Play();
				}
			}
		}
		else if (other.GetComponent<Collider>().transform.tag == "waterwheel" && !dieisRight)
		{
			if (ducklife > 0)
			{
				ducklife--;
				UnityEngine.Object.Instantiate(duckdie, MoveObj.transform.position, duckdie.transform.rotation);
				MoveObj.transform.position = startduckposition;
				Vector3 eulerAngles13 = MoveObj.transform.eulerAngles;
				eulerAngles13.x = 270;
				MoveObj.transform.eulerAngles = eulerAngles13;
				Vector3 eulerAngles14 = MoveObj.transform.eulerAngles;
				eulerAngles14.y = 90;
				MoveObj.transform.eulerAngles = eulerAngles14;
				Vector3 eulerAngles15 = MoveObj.transform.eulerAngles;
				eulerAngles15.z = 0;
				MoveObj.transform.eulerAngles = eulerAngles15;
				dieisRight = true;
				ducksprite.enabled = false;
				gomove = false;
				if (!Buttoncontorl.touchmusiccon)
				{
					Allmusic[1].Play();
				}
			}
		}
		else if (((other.GetComponent<Collider>().transform.tag == "Fish" && Fishcontorl.fishtouchduck) || (other.GetComponent<Collider>().transform.tag == "Fish1" && Fishcontorl1.fishtouchduck1)) && !dieisRight)
		{
			// A fish counts only while its class's flag is set, which its dieopen does and its
			// dieclose undoes.
			if (ducklife > 0)
			{
				ducklife--;
				UnityEngine.Object.Instantiate(duckdie, MoveObj.transform.position, duckdie.transform.rotation);
				MoveObj.transform.position = startduckposition;
				Vector3 eulerAngles16 = MoveObj.transform.eulerAngles;
				eulerAngles16.x = 270;
				MoveObj.transform.eulerAngles = eulerAngles16;
				Vector3 eulerAngles17 = MoveObj.transform.eulerAngles;
				eulerAngles17.y = 90;
				MoveObj.transform.eulerAngles = eulerAngles17;
				Vector3 eulerAngles18 = MoveObj.transform.eulerAngles;
				eulerAngles18.z = 0;
				MoveObj.transform.eulerAngles = eulerAngles18;
				dieisRight = true;
				ducksprite.enabled = false;
				gomove = false;
				if (!Buttoncontorl.touchmusiccon)
				{
					Allmusic[1].Play();
				}
			}
		}
		else if (other.GetComponent<Collider>().transform.tag == "pass")
		{
			// A pass ignores dieisRight and lives and mutes Allmusic[0] even with music on;
			// Passjudgment takes over from the next Update.
			passgood = true;
			Allmusic[0].mute = true;
			if (!Buttoncontorl.touchmusiccon)
			{
				Allmusic[2].Play();
			}
		}
		else if (other.GetComponent<Collider>().transform.tag == "dontmove")
		{
			// Ends the current drag; the duck must be touched again to move.
			gomove = false;
		}
	}

	/// <summary>
	/// Shows the bad screen and mutes the music when bloodnumber is 0, the pass screen when open is
	/// set, and the again button in both cases, then stops play and returns the duck to
	/// startduckposition.
	/// </summary>
	public void Passjudgment(float bloodnumber, bool open)
	{
		if (bloodnumber == 0)
		{
			badGUI.enabled = true;
			Allmusic[0].mute = true;
		}
		if (open)
		{
			passGUI.enabled = true;
		}
		againGUI.enabled = true;
		Startplay.startgo = false;
		passisRight = true;
		gomove = false;
		touchagain = true;
		ducksprite.enabled = false;
		MoveObj.transform.position = startduckposition;
	}

	/// <summary>
	/// Each call scales again from the current values; integer fields multiply before dividing, so
	/// 234 at width 800 becomes 234*800/1024 = 182 after truncation.
	/// </summary>
	public void GUIposition()
	{
		bloodguicontorl.x = bloodguicontorl.x * Screen.width / 1024;
		bloodguicontorl.y = bloodguicontorl.y * Screen.height / 768;
		bloodguicontorl.lx = bloodguicontorl.lx * Screen.width / 1024;
		bloodguicontorl.ly = bloodguicontorl.ly * Screen.height / 768;
		bloodguicontorl.tx = bloodguicontorl.tx * Screen.width / 1024;
		bloodguicontorl.ty = bloodguicontorl.ty * Screen.height / 768;
		bloodguicontorl.bartexturew = bloodguicontorl.bartexturew * Screen.width / 1024;
		bloodguicontorl.bartextureh = bloodguicontorl.bartextureh * Screen.height / 768;
		bloodguicontorl.barlighttexturew = bloodguicontorl.barlighttexturew * Screen.width / 1024;
		bloodguicontorl.barlighttextureh = bloodguicontorl.barlighttextureh * Screen.height / 768;
		bloodguicontorl.w = bloodguicontorl.w * Screen.width / 1024;
	}
}
