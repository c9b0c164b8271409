/// <summary>
/// Holds constant strings: a version label and a screenshot file name.
/// </summary>
public class GlobalData
{
    public const string VERSION = "0.0.0";
    public const string SCREENSHOT_FILE_NAME = "BRIBERIX_ARHead.png";
}
