using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows or hides the head photo's close and capture buttons.
/// </summary>
public class UIController : MonoBehaviour
{
    public Button closeButton;
    public Button captureButton;

    public void ShowCloseButton()
    {
        closeButton.gameObject.SetActive(true);
    }

    public void HideCloseButton()
    {
        closeButton.gameObject.SetActive(false);
    }

    public void ShowCaptureButton()
    {
        captureButton.gameObject.SetActive(true);
    }

    public void HideCaptureButton()
    {
        captureButton.gameObject.SetActive(false);
    }
}
