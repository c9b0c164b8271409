/// <summary>
/// Event names for EventManager.
/// </summary>
public class CustomEvent
{
    // Data: the image target's GameObject.
    public const string TARGET_TRACKING_FOUND = "TARGET_TRACKING_FOUND";
    public const string TARGET_TRACKING_LOST = "TARGET_TRACKING_LOST";
    // Data: "right" or "wrong".
    public const string CARD_FEEDBACK_COMPLETE = "CARD_FEEDBACK_COMPLETE";
    // Data: null.
    public const string CLOSE_DEVICE_CAMERA = "CLOSE_DEVICE_CAMERA";
}
