/*
 * For each name in Set_Capture_Texture_Name, loads a PNG of that name from the app's persistent
 * data folder and puts it on the matching material's main texture. When the file is absent, it
 * uses the matching Initial_Image instead. This runs once, in a coroutine started from Awake that
 * first waits for the end of the frame.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class Animal_GetImage : MonoBehaviour {

    /* 标记 - 电脑上怎么读取照片 */
    public string[] Set_PC_Capture_Texture_Name;
    /* 标记 - 手机上怎么读取照片 */
    public string[] Set_Capture_Texture_Name;

    /* 赋值 - 材质球 - 把读取后的图片放到材质球上去 */
    public Material[] Change_material;
    public Texture2D[] Initial_Image;

    /* 声明 - Byte -> 二进制数组 */
    private byte[] bye;
    private Texture2D[] Read_Texture;

    void Awake() {
        // Sized from the name list, so Change_material and Initial_Image need at least as many
        // entries as Set_Capture_Texture_Name.
        Read_Texture    = new Texture2D [Set_Capture_Texture_Name.Length];
        StartCoroutine(Get_Texture());
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    IEnumerator Get_Texture() {
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < Set_Capture_Texture_Name.Length; i++) {
            FileInfo file = new FileInfo(Application.persistentDataPath + "/" + Set_Capture_Texture_Name[i] + ".png");
            if (file.Exists) {
                bye = File.ReadAllBytes(Application.persistentDataPath + "/" + Set_Capture_Texture_Name[i] + ".png");
                // The 1x1 size is only a start; LoadImage resizes the texture to the PNG's own
                // dimensions.
                Read_Texture[i] = new Texture2D(1, 1);
                Read_Texture[i].LoadImage(bye);
                Change_material[i].SetTexture("_MainTex", Read_Texture[i]);
            }else {
                Change_material[i].SetTexture("_MainTex", Initial_Image[i]);
            }
        }
    }
    
}
