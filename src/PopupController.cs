/*
 * Shows the last screenshot in a popup that scales in from zero while a background overlay fades
 * to 70% opacity. Open does nothing while the popup is already active; otherwise it sizes three
 * aspect-ratio fitters to the screenshot, activates the object and starts the tweens. Close runs
 * the reverse tweens. When the scale-out ends, the popup deactivates, destroys the shown texture,
 * resets its view and calls ShowUI on the screenshot component.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PopupController : MonoBehaviour
{
    public Screenshot screenshot;
    public RawImage image;
    public Image frame;
    public Image mask;
    public Image overlay;

    void Awake()
    {
        gameObject.SetActive(false);
        ResetView();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void ResetView()
    {
        // Scale zero is where Open's tween starts; z stays 1.
        GetComponent<RectTransform>().localScale = new Vector3(0f, 0f, 1f);
        // Only the overlay's alpha is zeroed, and its colour channels are kept.
        Color color = new Color();
        color.r = overlay.color.r;
        color.g = overlay.color.g;
        color.b = overlay.color.b;
        color.a = 0f;
        overlay.color = color;
        image.texture = null;
    }

    private void SetScreenshot()
    {
        // Ratio is width over height, as the fitters take it: 1920x1080 gives 1.78, 1080x1920 0.56.
        float ratio = 0f;
        Texture2D screenshot = this.screenshot.GetScreenshot();
        // With no screenshot, the fitters keep their old ratio and the image stays empty.
        if (screenshot)
        {
            float width = screenshot.width;
            float height = screenshot.height;
            if (screenshot.width > screenshot.height)
            {
                ratio = width/height;
            } else if (screenshot.width < screenshot.height)
            {
                ratio = width/height;
            } else
            {
                ratio = 1f;
            }
            Debug.Log("width: " + screenshot.width + ", height: " + screenshot.height + ", ratio: " + ratio);

            mask.GetComponent<AspectRatioFitter>().aspectRatio = ratio;
            image.GetComponent<AspectRatioFitter>().aspectRatio = ratio;
            frame.GetComponent<AspectRatioFitter>().aspectRatio = ratio;
            image.texture = screenshot;
        }
    }

    public void Open()
    {
        if (gameObject.activeSelf)
        {
            return;
        }

        SetScreenshot();
        gameObject.SetActive(true);
        GetComponent<RectTransform>().DOScale(1f, 0.5f).OnStart(TweenBegin).SetEase(Ease.OutBack);
        overlay.DOFade(0.7f, 0.5f).SetEase(Ease.Linear);
    }

    public void Close()
    {
        // OnComplete fires only after the 0.2 s scale-out, so cleanup waits until the popup has
        // finished closing.
        GetComponent<RectTransform>().DOScale(0f, 0.2f).SetEase(Ease.OutCubic).OnComplete(TweenEnd);
        overlay.DOFade(0f, 0.2f).SetEase(Ease.Linear);
    }

    private void TweenBegin()
    {

    }

    private void TweenEnd()
    {
        gameObject.SetActive(false);
        // The loaded screenshot is no longer shown, so free it.
        Destroy(image.texture);
        ResetView();
        screenshot.ShowUI();
    }
}
