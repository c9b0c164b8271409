/*
 * Loads a PNG named Set_Capture_Texture_Name from the persistent data folder into the RawImage, or
 * shows Initial_HeadImage when no such file exists. This runs once, in a coroutine started from
 * Awake that first waits for the end of the frame.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using UnityEngine.UI;
public class Get_HeadPictrue : MonoBehaviour {

    /* 标记 - 电脑上怎么读取照片 */
    public string Set_PC_Capture_Texture_Name;
    /* 标记 - 手机上怎么读取照片 */
    public string Set_Capture_Texture_Name;

    /* 赋值 - 材质球 - 把读取后的图片放到材质球上去 */
    public RawImage Change_HeadImage;
    public Texture2D Initial_HeadImage;

    /* 声明 - Byte -> 二进制数组 */
    private byte[] bye;
    private Texture2D Read_Texture;

    void Awake() {
        StartCoroutine(Get_Texture());
    }

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    IEnumerator Get_Texture() {
        /* 读取电脑路径里的文件 */
        yield return new WaitForEndOfFrame();
        FileInfo file = new FileInfo(Application.persistentDataPath + "/" + Set_Capture_Texture_Name + ".png");
        if (file.Exists) {
            bye = File.ReadAllBytes(Application.persistentDataPath + "/" + Set_Capture_Texture_Name + ".png");
            // The 1x1 size is only a start; LoadImage resizes the texture to the PNG's own
            // dimensions.
            Read_Texture = new Texture2D(1, 1);
            Read_Texture.LoadImage(bye);
            Change_HeadImage.texture = Read_Texture;
        } else {
            Change_HeadImage.texture = Initial_HeadImage;
        }
    }
}
