/*
 * Builds a row of score icons on wake-up with their fronts hidden, then reveals the first score of
 * them one after another; after the reveal, or at once for a score of zero or less, it fires the
 * event that closes the device camera.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ScorePanelController : MonoBehaviour {
	
	public int MaxItem;
	public GameObject ScoreObject;

	private List<GameObject> items =  new List<GameObject>();
	
	void Awake()
	{
		items.Clear();

		for (int i = 0; i < MaxItem; i++)
		{
		    GameObject item = (GameObject)Instantiate(ScoreObject);
			item.transform.SetParent(this.gameObject.transform);

		    GameObject front = item.transform.FindChild("Front").gameObject;
			front.transform.localScale = new Vector3(0,0,0);
		    front.transform.localRotation = new Quaternion(0,0,360,0);

			items.Add(item);
		}
        
		Debug.Log("items: " + items.Count);
	}

	void OnEnable()
	{
	    SingletonObject<SoundManager>
	        .Instance
	        .PlaySingle(
	            Resources.Load<AudioClip>("Music/SFX_Complete")
	            );
	}

	public void ShowScore(int score)
	{
		Debug.Log("score: " + score);
		
		Debug.Log("items: " + items.Count);

		if (score <= 0)
		{
			TweenCompleted();
			return;
		}

        Sequence scale = DOTween.Sequence();
        Sequence rotate = DOTween.Sequence();

        // Score must not exceed MaxItem because items is indexed directly; appended tweens run
        // back to back, so a score of 3 finishes after 1.5 seconds.
        for (int i = 0; i < score; ++i)
		{
		    GameObject item = items[i];
		    GameObject front = item.transform.FindChild("Front").gameObject;
						
			scale.Append(front.transform.DOScale(1, 0.5f));
			rotate.Append(front.transform.DOLocalRotate(new Vector3(0,0,0),0.5f, RotateMode.FastBeyond360));
			
		}
        
		// Only the rotate sequence signals completion; both sequences have the same length, so
		// they end together.
		rotate.OnComplete(TweenCompleted);
	}

	private void TweenCompleted()
	{
        Singleton<EventManager>.Instance.TriigerEvent(CustomEvent.CLOSE_DEVICE_CAMERA, null);
	}
}
