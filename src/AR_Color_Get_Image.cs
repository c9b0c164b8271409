/*
 * Reloads a saved PNG from the app's persistent data folder into a shared material when the scene
 * loads. It records the object's starting local transform, and turns off its collider whenever its
 * Touch_Move_Object component is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class AR_Color_Get_Image : MonoBehaviour
{

    public string Set_Capture_Texture_Name;
    public Material Change_material;
    public GameObject[] Picture_HideObject;
    public Vector3 Initial_point;
    public Vector3 Initial_roation;
    public Vector3 Initial_Scale;
    public Collider[] Color_Objl;
    private byte[] bye;
    public Texture2D Read_Texture;

    void Awake()
    { //返回到主畫面 清除記憶體>>>第一步驟就是從記憶體讀取出照片 因為每個Scene都被清除掉必須從新載入照片到當前的Scene
        StartCoroutine(Get_Texture());
    }

    void Start()
    {
        Initial_point = this.gameObject.transform.localPosition;
        Initial_roation = this.gameObject.transform.localEulerAngles;
        Initial_Scale = this.gameObject.transform.localScale;
    }

    void Update()
    {//在該圖片取出時 顏色物件將Collider關閉

        // This only switches the collider off. Nothing here turns it back on when
        // Touch_Move_Object is enabled again.
        if (!this.gameObject.GetComponent<Touch_Move_Object>().enabled)
        {
            this.gameObject.GetComponent<Collider>().enabled = false;
        }
    }

    IEnumerator Get_Texture()
    {
        yield return new WaitForEndOfFrame();
        bye = File.ReadAllBytes(Application.persistentDataPath + "/" + Set_Capture_Texture_Name + ".png");
        // LoadImage replaces the 1x1 size with the decoded PNG's own dimensions.
        Read_Texture = new Texture2D(1, 1);
        Read_Texture.LoadImage(bye);
        Change_material.SetTexture("_MainTex", Read_Texture);
        Resources.UnloadUnusedAssets();
    }
}
