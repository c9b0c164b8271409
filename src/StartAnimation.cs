/*
 * Handles a scene's opening. Start rescales Scenceblack from a 1024x768 layout and, unless
 * PCisright is set, starts androidplay. androidplay plays a full-screen handheld movie, then
 * enables Scenceblack after one second. While PCisright is false, Update fades Scenceblack's alpha
 * toward zero. It activates PlayScenceObj during the fade and deactivates StartAnimationObj once
 * alpha reaches zero. view separately stretches FullView to the camera's orthographic view and
 * copies its x and y scale to Moviepos.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StartAnimation : MonoBehaviour {
	public bool PCisright = false;
	public Camera cam;
	public GameObject StartAnimationObj;
	public GameObject Moviepos;
	public GameObject MoviePlayObj;
	
	public GameObject PlayScenceObj;
	
	
	
	public SpriteRenderer FullView;
	
	private bool jumpover = false;
	public GUITexture Scenceblack;
	public GameObject startlight;
	public float fadespeed;
	public float androidtime;	
	public AudioSource movievoice;
	// Use this for initialization
	public virtual void Start () {
		 jumpover = false;
		 Scenceblack.pixelInset = new Rect(Scenceblack.pixelInset.x * Screen.width / 1024
        ,Scenceblack.pixelInset.y * Screen.height / 768
        ,Scenceblack.pixelInset.width * Screen.width / 1024
        ,Scenceblack.pixelInset.height * Screen.height / 768 );
		
		if(PCisright == false){
			 StartCoroutine(androidplay());
		}
		
	}
	
	// Update is called once per frame
	public virtual void Update () {
	if(PCisright == false){
	 // The fade needs Scenceblack enabled, which androidplay does. At fadespeed 0.5, an alpha of 1
	 // reaches 0 after about two seconds.
	 if(Scenceblack.color.a > 0 && Scenceblack.enabled == true){
	     float alph = Scenceblack.color.a - (fadespeed * Time.deltaTime);
	     Color color = Scenceblack.color;
	    color.a = alph;
	    Scenceblack.color = color;
	    PlayScenceObj.SetActive(true);
	    }
	    
	    else if(Scenceblack.color.a <= 0){
	    
	  	// Reached when alpha is 0 or below, whether or not Scenceblack is enabled.
	  	StartAnimationObj.SetActive(false);
 	    }
	}
	}
	public virtual IEnumerator androidplay () {
	// CancelOnInput lets a touch end the movie early, and Fill stretches it over the whole screen.
	Handheld.PlayFullScreenMovie("androidwalkerMovie.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.Fill);
	    yield return new WaitForSeconds(1);
        Scenceblack.enabled = true;    
	}
	public virtual void view () {
		Sprite sprite = FullView.sprite;
	float SpriteWidth = sprite.bounds.size.x;
	float SpriteHeight = sprite.bounds.size.y;

float worldScreenHeight =cam.orthographicSize * 2.0f;
float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;

	// サイズから、Spriteをスクリーンサイズに伸縮させるための割合を求める
	float width = (worldScreenWidth / SpriteWidth)/1;
	Vector3 scaleX = FullView.transform.localScale;
	scaleX.x = width;
	FullView.transform.localScale = scaleX;
	float height = (worldScreenHeight / SpriteHeight)/1;
	Vector3 scaleY = FullView.transform.localScale;
	scaleY.y = height;
	FullView.transform.localScale = scaleY;
	
	
			float thisx = FullView.transform.localScale.x;
	Vector3 movieScaleX = Moviepos.transform.localScale;
	movieScaleX.x = thisx;
	Moviepos.transform.localScale = movieScaleX;
	float thisy = FullView.transform.localScale.y;
	Vector3 movieScaleY = Moviepos.transform.localScale;
	movieScaleY.y = thisy;
	Moviepos.transform.localScale = movieScaleY;
	}
}
