/*
 * At Start, scales each GUI2D sprite so its bounds exactly fill the orthographic view of Cameras.
 * It then gives every Obj2D object that sprite's x and y scale, and z scales keep their values.
 */
using UnityEngine;

[System.Serializable]
public class ObjectGUIPosition : MonoBehaviour {
	
	public SpriteRenderer[] GUI2D;
	
	public GameObject[] Obj2D;
	  
	public Camera Cameras;  
	 public virtual void Start () {
	 ResizeSpriteToScreen();
	 }
	
	// Update is called once per frame
	public virtual void Update () {
	}
	public virtual void ResizeSpriteToScreen () {	
	if(GUI2D.Length!=0){
		for (int a = 0; a < GUI2D.Length; ++a) {
	Sprite sprite = GUI2D[a].sprite;
	float SpriteWidth = sprite.bounds.size.x;
	float SpriteHeight = sprite.bounds.size.y;

	float worldScreenHeight =Cameras.orthographicSize * 2.0f;
	// View width follows the screen's aspect. orthographicSize 3 on 1280x720 gives a view 6 units
	// high and 6/720*1280 ≈ 10.67 wide, so a sprite 4 units tall gets a y scale of 1.5.
	float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;

	// サイズから、Spriteをスクリーンサイズに伸縮させるための割合を求める
	float width = (worldScreenWidth / SpriteWidth)/1;
	Vector3 scaleX = GUI2D[a].transform.localScale;
	scaleX.x = width;
	GUI2D[a].transform.localScale = scaleX;
	float height = (worldScreenHeight / SpriteHeight)/1;
	Vector3 scaleY = GUI2D[a].transform.localScale;
	scaleY.y = height;
	GUI2D[a].transform.localScale = scaleY;
		if(Obj2D.Length!=0){	
		for (int i = 0; i < Obj2D.Length; ++i) {
	float thisx = GUI2D[a].transform.localScale.x;
	Vector3 objScaleX = Obj2D[i].transform.localScale;
	objScaleX.x = thisx;
	Obj2D[i].transform.localScale = objScaleX;
	float thisy = GUI2D[a].transform.localScale.y;
	Vector3 objScaleY = Obj2D[i].transform.localScale;
	objScaleY.y = thisy;
	Obj2D[i].transform.localScale = objScaleY;
		}
		}
				}
}	
 }
}
