/*
 * Tracks a UI frame's world corners every frame and checks the cards placed in it against a
 * configured list of correct card names.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScanFrame : MonoBehaviour {

	[HideInInspector]
	public Corner FrameCorner;
	public string[] RightCards;
	[HideInInspector]
	public List<CardController> Cards = new List<CardController>();
	[HideInInspector]
	public int Count = 0;
	public int MaxMatch;
	
	// Use this for initialization
	void Start () {
		FrameCorner =  new Corner();
	}
	
	// Update is called once per frame
	void Update () {
		//find marker's current corners
		Vector3[] corners =  new Vector3[4];
		// GetWorldCorners fills bottom-left, top-left, top-right, bottom-right in that order,
		// matching the assignments below.
		GetComponent<RectTransform>().GetWorldCorners(corners);
		
		//set marker corners to an array
		FrameCorner.BottomLeft = corners[0];
		FrameCorner.TopLeft = corners[1];
		FrameCorner.TopRight = corners[2];
		FrameCorner.BottomRight = corners[3];
	}
	
	public bool GetAnswer()
	{
	    Debug.Log("Count: " + Cards.Count + "/" + RightCards.Length);
		int match = 0;
		foreach (CardController card in Cards)
		{
			foreach (string rightCard in RightCards)
			{
				// A card whose name appears twice in RightCards counts twice toward the match
				// total.
				if (card.name.Equals(rightCard))
				{
					match++;
				}
			}
		}
		
		Debug.Log("GetAnswer: " + match + "/" + RightCards.Length);

        bool isComplete = false;

        // Zero MaxMatch requires one match per listed name; otherwise the count must equal
        // MaxMatch exactly, so extra matches also fail.
        if (MaxMatch == 0)
		    isComplete =  match == RightCards.Length;
		else
		    isComplete = match == MaxMatch;

		return isComplete;
	}
	
	public bool CheckCard(string card)
	{
		foreach (string rightCard in RightCards)
		{
			if (rightCard.Equals(card))
			{
				return true;
			}
		}
		return false;
	}

    void OnDrawGizmos() {
    }
}
