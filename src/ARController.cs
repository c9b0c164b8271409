/*
 * Static helpers set Vuforia's camera, dataset and tracking options. The device camera is kept in
 * continuous autofocus, applied at start and again on every new touch.
 */
using UnityEngine;
using Vuforia;

public class ARController : MonoBehaviour {

    // Use this for initialization
    void Start () {
        SetAutoFocus();
    }
	
	// Update is called once per frame
	void Update () {
        // Only the first frame of a new touch counts, so a held finger does not re-apply focus
        // every frame.
        if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) { SetAutoFocus(); }
    }

    public static void SetDataSet(string[] dataSets)
    {
        // The same names are both loaded and activated, so every loaded dataset becomes active.
        VuforiaAbstractConfiguration.Instance.DatabaseLoad.DataSetsToLoad = dataSets;
        VuforiaAbstractConfiguration.Instance.DatabaseLoad.DataSetsToActivate = dataSets;
    }
    //自動對焦
    public static void SetAutoFocus()
    {
        CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
    }

    public static void SetMaxTrackImageTargets(int value)
    {
        VuforiaUnity.SetHint(VuforiaUnity.VuforiaHint.HINT_MAX_SIMULTANEOUS_IMAGE_TARGETS, value);
    }
    public static void OpenDeviceCamera()
    {
        CameraDevice.Instance.Init(CameraDevice.CameraDirection.CAMERA_DEFAULT);
        CameraDevice.Instance.Start();
    }
    public static void CloseDeviceCamera()
    {
        // Teardown runs in reverse of OpenDeviceCamera: stop before deinit.
        CameraDevice.Instance.Stop();
        CameraDevice.Instance.Deinit();
    }

}
