using UnityEngine;

public class StarBar : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void SetScore(int score)
	{
	    // Any score is limited to 0 to 3 stars.
	    score = Mathf.Clamp(score, 0, 3);
		Debug.Log(score);
		// The first score stars show, the rest hide.
		for (int i = 0; i < transform.childCount; i++)
		{
		    transform.GetChild(i).gameObject.SetActive(i < score);
		}
	}
}
