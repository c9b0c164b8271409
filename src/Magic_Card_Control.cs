/*
 * Coordinates Vuforia image targets for animal cards and one environment card. Update picks the
 * first newly tracked animal card, spawns its animal under that card, and shows or hides each
 * spawned animal as its card is tracked or lost. When the environment card is then tracked, it
 * builds the shared scene once, activates one of the first three environment instances by the
 * animal's index, and through Pair spawns the paired animal-environment object while that card
 * stays tracked. The static Is_Show_Environment_object publishes the paired state, and
 * Clear_Object tears everything down.
 */
using UnityEngine;
using UnityEngine.Events;
using Vuforia;

public class Magic_Card_Control : MonoBehaviour
{
    public GameObject Prompt_UI;
	public GameObject Environment_Card_ImageTarget;

	public GameObject All_Card_Scene;
	public GameObject[] Environment_Object;

	public GameObject[] Animail_Card_ImageTarget;
	public GameObject[] Animail_Object;

	public GameObject AR_Camera;
	public GameObject[] Animal_Environment_Object;
	/// <summary>
	/// Marks, per animal card index, that its animal has been spawned; a marked card is not picked
	/// again until Clear_Object.
	/// </summary>
	private bool[] Is_Animail_Card_ImageTarget;
	private GameObject Get_All_Card_Scene;
	private GameObject[] Get_Environment;
	private GameObject[] Get_Animail;
	private GameObject Get_Card_Animation_Object;
	private int Add_Animail_Object;

	private bool Is_Show;
	private int e;
	private int animal_mode_array;
	private bool Is_Show_Card_Terrain;
	private bool CanAddAnimalObject;
	public static bool Show_Environment_Card;
	public static bool Animail_Card_Card;
	public static bool Is_Show_Environment_object;
	public static bool Is_Environment_Card_ImageTarget;


	private void Start() {
		// These arrays are sized in Start, after the first OnEnable, and keep the instances for Clear_Object.
		Get_Environment = new GameObject[Environment_Object.Length];
		Get_Animail = new GameObject[Animail_Object.Length];
	}

    private void OnEnable() {
		// Enabled again: the animals and scenery made before go with the flags reset below.
		if (Get_Animail != null) Clear_Object();
		Is_Animail_Card_ImageTarget = new bool[Animail_Card_ImageTarget.Length];
        Show_Environment_Card = false;
        Prompt_UI.SetActive(false);
        Is_Environment_Card_ImageTarget = false;
        Is_Show = false;

        animal_mode_array = 0;
        while (animal_mode_array < Animail_Card_ImageTarget.Length) {
			Is_Animail_Card_ImageTarget[animal_mode_array] = false;
            animal_mode_array++;
        }
        Animail_Card_Card = false;
        Is_Show_Card_Terrain = false;
        CanAddAnimalObject = false;
    }

    // Update is called once per frame
    void Update() {
		// New animal cards are picked only while these four flags from other classes are all
		// false.
		if (New_Capture_Camera.Show_AR_Color == false && AR_Button_Control.Start_ARButton == false && Puzzle_Control.Is_Target_Puzzle == false && DM_Video_Manager.DM_Show == false) {
			//動物
			animal_mode_array = 0;
			while (animal_mode_array < Animail_Card_ImageTarget.Length) {
				// CanAddAnimalObject allows one pick at a time: the lowest-index unmarked tracked
				// card wins, and the spawn further down clears the flag in the same frame.
				if (Is_Animail_Card_ImageTarget[animal_mode_array] == false && Animail_Card_ImageTarget[animal_mode_array].GetComponent<TrackableBehaviour>().CurrentStatus == TrackableBehaviour.Status.TRACKED && CanAddAnimalObject == false) {
					CanAddAnimalObject = true;
					Animail_Card_Card = true;
					Add_Animail_Object = animal_mode_array;
					New_Capture_Camera.Is_Optimization = false;

					// Lets Vuforia track two image targets at once, so the environment card can be
					// tracked together with the animal card.
					ARController.SetMaxTrackImageTargets(2);
				}
				animal_mode_array++;
			}
		}
		if (Animail_Card_Card == true && Environment_Card_ImageTarget.GetComponent<TrackableBehaviour>().CurrentStatus == TrackableBehaviour.Status.TRACKED) {
			Show_Environment_Card = true;
		}
		// Is_Environment_Card_ImageTarget makes the scene and every environment object be
		// instantiated once, until Clear_Object resets it.
		if (Show_Environment_Card == true && Is_Environment_Card_ImageTarget == false) {
            Is_Environment_Card_ImageTarget = true;
			Get_All_Card_Scene = Instantiate(All_Card_Scene) as GameObject;
			for (e = 0; e < Environment_Object.Length; e++) {
				Get_Environment[e] = Instantiate(Environment_Object[e]) as GameObject;
			}
        }
		// Once the scenery is built: pick it for the animal that pairs when the environment card is tracked, and pair.
		if (Is_Environment_Card_ImageTarget == true) {
			bool Environment_Card_in = Environment_Card_ImageTarget.GetComponent<TrackableBehaviour>().CurrentStatus == TrackableBehaviour.Status.TRACKED;
			if (Environment_Card_in == true && Is_Show_Card_Terrain == false) {
				Show_Environment(Add_Animail_Object);
			}
			Pair(Environment_Card_in);
		}
		// Copied after Pair so it mirrors the pairing decided this frame; the status scripts read
		// this static to switch to the environment card.
		Is_Show_Environment_object = Is_Show;
		if (CanAddAnimalObject == true && Is_Animail_Card_ImageTarget[Add_Animail_Object] == false) {
			Is_Animail_Card_ImageTarget[Add_Animail_Object] = true;
			Get_Animail[Add_Animail_Object] = Instantiate(Animail_Object[Add_Animail_Object]) as GameObject;
			Get_Animail[Add_Animail_Object].transform.SetParent(Animail_Card_ImageTarget[Add_Animail_Object].transform, false);
			CanAddAnimalObject = false;
		}
		animal_mode_array = 0;
		while (animal_mode_array < Animail_Card_ImageTarget.Length) {
			if (Get_Animail[animal_mode_array] != null) {
				// Spawned animals follow their card's tracking: active while tracked, inactive
				// otherwise.
				if (Is_Animail_Card_ImageTarget[animal_mode_array] == true && Animail_Card_ImageTarget[animal_mode_array].GetComponent<TrackableBehaviour>().CurrentStatus == TrackableBehaviour.Status.TRACKED) {
					Get_Animail[animal_mode_array].SetActive(true);
				} else if (Is_Animail_Card_ImageTarget[animal_mode_array] == true && Animail_Card_ImageTarget[animal_mode_array].GetComponent<TrackableBehaviour>().CurrentStatus != TrackableBehaviour.Status.TRACKED) {
					Get_Animail[animal_mode_array].SetActive(false);
				}
			}
			animal_mode_array++;
		}
    }

    private void Pair(bool Environment_Card_in)
    {
		// Needs at least three environment instances; pairing starts only once one of the first
		// three is active, which Show_Environment ensures.
		if (Get_Environment[0].activeSelf || Get_Environment[1].activeSelf || Get_Environment[2].activeSelf) {
			if (Environment_Card_in == true && Is_Show == false) {
				Is_Show = true;
				// Is_Show limits this to one paired instance for each time the environment card is
				// tracked.
				Get_Card_Animation_Object = Instantiate(Animal_Environment_Object[Add_Animail_Object]) as GameObject;
				Control_Rotation_Size.Close_UI();
			}
		}

		// Losing the environment card removes the pair and clears Is_Show_Card_Terrain, so the
		// environment is chosen again the next time the card is tracked.
		if (Get_Card_Animation_Object != null && Environment_Card_in == false && Is_Show == true) {
			Destroy(Get_Card_Animation_Object);
			Resources.UnloadUnusedAssets();
			Is_Show_Card_Terrain = false;
			Is_Show = false;
		}
    }

    //環境切換
    private void Show_Environment(int number) {
		// Animal index 3 or 6 shows environment 2, index 7 shows environment 1, and any other
		// index shows environment 0; one of the three is left active.
		if (number == 3 || number == 6) {
			Get_Environment[0].SetActive(false);
			Get_Environment[1].SetActive(false);
			Get_Environment[2].SetActive(true);
		} else if (number == 7) {
			Get_Environment[0].SetActive(false);
			Get_Environment[1].SetActive(true);
			Get_Environment[2].SetActive(false);
		}else {
			Get_Environment[0].SetActive(true);
			Get_Environment[1].SetActive(false);
			Get_Environment[2].SetActive(false);
		}
		
		Is_Show_Card_Terrain = true;
    }
    //刪除物件
    public void Clear_Object() {

        // Destroys every instance this class made and resets the pairing flags; CanAddAnimalObject
        // and Add_Animail_Object keep their values.
        if (Get_All_Card_Scene != null) {
            Destroy(Get_All_Card_Scene);
        }
		for (e = 0; e < Environment_Object.Length; e++) {
			if (Get_Environment[e] != null) {
				Destroy(Get_Environment[e]);
			}
		}

        animal_mode_array = 0;
        while (animal_mode_array < Animail_Card_ImageTarget.Length) {
			if (Get_Animail[animal_mode_array] != null) {
				Destroy(Get_Animail[animal_mode_array]);
			}
			Is_Animail_Card_ImageTarget[animal_mode_array] = false;
			animal_mode_array++;
        }

        if (Get_Card_Animation_Object != null) {
            Destroy(Get_Card_Animation_Object);
        }
        //關閉開合UI
        Control_Rotation_Size.Close_UI();
        Resources.UnloadUnusedAssets();
        AR_Camera.GetComponent<AR_Show_Control>().Show_ImageTarget();
        Show_Environment_Card = false;
        Prompt_UI.SetActive(false);

        Is_Environment_Card_ImageTarget = false;
        Is_Show_Card_Terrain = false;
        Is_Show = false;
        Animail_Card_Card = false;
    }
}
