/*
 * Tests the app's opening flow in scenes built in code: a start movie of two clips, a start scene
 * that preloads the menu behind a fill bar, the menu with its user picture, shop and level
 * buttons, a loading scene that clones one animation prefab per target, and a preload scene that
 * counts up a percentage. Each test registers scene builders with Host.Scene, starts one scene,
 * then steps frames and feeds touches or calls button handlers. It checks the active scene name
 * and the state of the captured objects. Static fields a test reads are cleared first, and every
 * test ends by expecting no logged errors.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 8-9: the start movie and start scene, the menus, the loading and preload scenes.</summary>
public class BookMenuTests : SceneTest
{
    /// <summary>
    /// The loading scene gets this list, and LoadingPrefabs registers a prefab under Loading_UI/
    /// for each name, so a loading test can expect exactly one "&lt;name&gt;(Clone)".
    /// </summary>
    static readonly string[] LoadingAnims = { "Read_UI", "Rec_UI", "Game_UI", "Color_UI", "Capture_UI", "Game2_UI" };

    /// <summary>
    /// Set by the scene builders below, so these point at live objects only once the scene that
    /// builds them has loaded.
    /// </summary>
    talvirel.MPMP video;
    Image bar;
    GameObject loadingAnim, picture, prompt;
    Image capture;
    Level_Button_Control menu;

    /// <summary>
    /// xUnit makes a new instance for each test, so this runs before every test and each one starts
    /// from an emptied folder.
    /// </summary>
    public BookMenuTests()
    {
        // An empty persistent folder of this run (no saved user picture unless a test writes one).
        string dir = Path.Combine(Path.GetTempPath(), "bookmenu-tests-" + System.Environment.ProcessId);
        // A recursive delete clears anything left from an earlier test, such as the picture the
        // picture test writes, which would otherwise hide the capture button in the no-picture
        // test.
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
        Host.PersistentDataPath = Directory.CreateDirectory(dir).FullName;
    }

    /// <summary>
    /// The tests compare this against scene names after each step to follow the transitions.
    /// </summary>
    static string Active => SceneManager.GetActiveScene().name;

    // A target scene holding one marker object.
    static void Target(string name) => Host.Scene(name, () => new GameObject(name + "Page"));

    // The start movie scene: two videos of 2 s each.
    void MovieScene()
    {
        video = Add<talvirel.MPMP>("Video");
        // With two clips of 2 s each, the movie runs about 4 to 5 s when left alone.
        video.duration = 2;
        var c = Add<Start_Movie_Control>("Movie");
        c.Video_Script = video; c.Video_Play_Path = new[] { "Logo.mp4", "Intro.mp4" };
        // Left alone, the movie ends straight in Start_UI. A tap on the last clip goes through
        // Loading with Start_UI as its target.
        c.GO_StartMenu_Scene = "Start_UI"; c.GO_Loading_Scene = "Loading";
    }

    // The loading scene: the bar image and the holder of the loading animations (Resources/Loading_UI/*).
    void LoadingScene()
    {
        var c = Add<Loading_Control>("LoadingBar");
        // The bar image sits on the same object as Loading_Control, and the tests read its
        // fillAmount frame by frame.
        bar = c.gameObject.AddComponent<Image>();
        c.Loading_Animation = loadingAnim = new GameObject("LoadingAnimation");
        c.LoadingUI_Object = LoadingAnims;
    }

    // The start menu: level buttons with their not-open prompt, and the user picture.
    void MenuScene()
    {
        menu = Add<Level_Button_Control>("Levels");
        menu.GO_Loading_Scene = "Loading";
        menu.Shopping_Button_Android = "https://shop.example/android"; menu.Shopping_Button_IOS = "https://shop.example/ios";
        // The prompt starts hidden. Function_NotOpen shows it, and it hides again once
        // Set_PromptUI_Time has passed.
        menu.Show_NotFunctionUI = prompt = Add<Animator>("NotOpen").gameObject;
        prompt.SetActive(false);
        menu.Set_PromptUI_Time = 1;
        var user = Add<StartMenuController>("User");
        // With a saved picture, the fitter's ratio follows the picture's width over height. The
        // capture image is transparent when a picture exists and opaque when none does.
        user.UserPicture = picture = Add<RawImage>("Picture").gameObject;
        picture.AddComponent<AspectRatioFitter>();
        user.CaptureButton = (capture = Add<Image>("Capture")).gameObject;
    }

    static void LoadingPrefabs()
    {
        // Each prefab is stored under the Resources-style path that the loading scene loads by
        // name.
        foreach (string name in LoadingAnims) Host.Resource("Loading_UI/" + name, Host.Prefab(name));
    }

    [Fact]
    public void BookMenu_StartMovieRunsIntoSecondVideoThenStartScenePreloadsAndAReleasedTapEnters()
    {
        // The builder runs only when Start_UI loads, so the objects it makes are captured into
        // these locals.
        Image startBar = null;
        GameObject enter = null;
        Host.Scene("Start_UI", () =>
        {
            var s = Add<StartUI_Scene_Control>("Start");
            // Start_UI preloads this scene and enters it after a released tap.
            s.Set_Loading_Scene = "Start_UI_Menu";
            s.Loading_Run_Bar = startBar = Add<Image>("Bar");
            s.Hide_Loading_Bar = startBar.gameObject;
            s.Show_Button = enter = new GameObject("Enter");
            enter.SetActive(false);
        });
        Target("Start_UI_Menu");
        Host.Build(MovieScene);

        Frames(5, 0.5f);                              // the first video's 2 s
        Assert.Equal("Intro.mp4", video.loadedPath);
        // Four more frames make 4.5 s in total. The second clip, loaded within the first 2.5 s,
        // must still be running and must end by 5 s.
        Frames(4, 0.5f);
        Assert.NotNull(GameObject.Find("Movie"));     // the second video still runs
        Frames(1, 0.5f);                              // ...and ends in the start scene
        Assert.Equal("Start_UI", Active);

        Frames(2, 0.5f);                              // the menu preloads: the bar fills
        // After 1 s of preloading, the bar must be partly filled and the enter button still
        // hidden.
        Assert.InRange(startBar.fillAmount, 0.1f, 0.9f);
        Assert.False(enter.activeSelf);
        Frames(2, 0.5f);
        Assert.True(enter.activeSelf);
        Assert.False(startBar.gameObject.activeSelf);
        // A Began touch alone must not enter the menu. Only the Ended phase of the same touch
        // does.
        Host.Touch(TouchPhase.Began, new Vector2(500, 400));
        Frames(1, 0.5f);
        Assert.Equal("Start_UI", Active);             // a press alone does not enter
        Host.Touch(TouchPhase.Ended, new Vector2(500, 400));
        Frames(1, 0.5f);
        Assert.Equal("Start_UI_Menu", Active);
        Assert.NotNull(GameObject.Find("Start_UI_MenuPage"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void BookMenu_TapsSkipToSecondVideoThenThroughLoading_TwoFingersAreNoTap()
    {
        // The value is static, so it is cleared to make sure the assertion below sees the value
        // this run's tap sets.
        Loading_Control.GO_Scene_Number = null;
        Host.Scene("Loading", LoadingScene);
        Target("Start_UI");
        Host.Build(MovieScene);
        Frames(1, 0.5f);

        // Two fingers down in the same frame do not count as a tap, so the first clip stays
        // loaded.
        Host.Touch(TouchPhase.Began, new Vector2(100, 100));
        Host.Touch(TouchPhase.Began, new Vector2(300, 100));
        Frames(1, 0.5f);
        Assert.Equal("Logo.mp4", video.loadedPath);
        // A single finger skips to the second clip.
        Host.Touch(TouchPhase.Began, new Vector2(100, 100));
        Frames(1, 0.5f);
        Assert.Equal("Intro.mp4", video.loadedPath);
        Host.Touch(TouchPhase.Moved, new Vector2(100, 100));   // a second finger right after the tap
        Host.Touch(TouchPhase.Began, new Vector2(300, 100));
        Frames(1, 0.5f);
        Assert.True(video.IsPlaying());               // not loaded again
        Host.Touch(TouchPhase.Began, new Vector2(100, 100));
        Frames(1, 0.5f);
        Assert.Equal("Loading", Active);
        Assert.Equal("Start_UI", Loading_Control.GO_Scene_Number);
        // Waits at most ten frames for the loading scene to hand over to its target.
        for (int i = 0; i < 10 && Active == "Loading"; i++) Frames(1);
        Assert.Equal("Start_UI", Active);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void BookMenu_MenuShowsUserPictureOpensShopAndSelectLevelLoadsTheStory()
    {
        Loading_Control.GO_Scene_Number = null;
        // The picture is 60 wide and 100 tall, so the menu should show a texture 100 high with a
        // fitter ratio of 60/100 = 0.6.
        File.WriteAllBytes(Path.Combine(Host.PersistentDataPath, "BRIBERIX_ARHead.png"), new Texture2D(60, 100).EncodeToPNG());
        Host.Scene("Start_UI_Menu", MenuScene);
        Host.Scene("Loading", LoadingScene);
        Target("Read");
        LoadingPrefabs();
        // Loads the menu directly, skipping the movie and start scene.
        SceneManager.LoadScene("Start_UI_Menu");
        Frames(2);

        var raw = picture.GetComponent<RawImage>();
        Assert.True(picture.activeSelf);
        Assert.Equal(100, raw.texture.height);
        Assert.Equal(60f / 100f, picture.GetComponent<AspectRatioFitter>().aspectRatio, 3);
        Assert.Equal(0f, capture.color.a);

        menu.Shopping_Button();
        // The expected log line names the Android link, not the iOS one.
        Assert.Contains("Application.OpenURL: https://shop.example/android", Host.Logs);

        menu.Select_Level("Read");
        Frames(1);
        Assert.Equal("Loading", Active);
        Frames(1);
        // Selecting "Read" must clone Read_UI under the animation holder one frame after Loading
        // becomes active.
        Assert.NotNull(loadingAnim.transform.Find("Read_UI(Clone)"));
        var fills = new List<float>();
        for (int i = 0; i < 10 && Active == "Loading"; i++)
        {
            Frames(1);
            // Records the bar each frame. At least one value must fall between 0.1 and 0.9, and
            // the last one must be 1, showing the bar was full on the frame loading finished.
            fills.Add(bar.fillAmount);
        }
        Assert.Equal("Read", Active);
        Assert.Contains(fills, f => f > 0.1f && f < 0.9f);
        Assert.Equal(1f, fills.Last());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void BookMenu_LoadingPicksTheAnimationForEachTargetAndStopsSound()
    {
        Back_Start_Menu_Control back = null;
        Host.Scene("AR_Page", () =>
        {
            back = Add<Back_Start_Menu_Control>("Back");
            back.GO_Loading_Scene = "Loading";
        });
        Host.Scene("Loading", LoadingScene);
        foreach (string t in new[] { "Recording", "GameMenu", "AR_Color", "CaptureScene", "SoundMatchGame", "CardMatchGame", "Start_UI_Menu" })
            Target(t);
        LoadingPrefabs();
        // 441000 samples at 44100 Hz is a 10 s clip, so it is still playing when the back button
        // leaves the scene.
        var beep = AudioClip.Create("beep", 441000, 1, 44100, false);
        (string target, string anim, string scene)[] cases =
        {
            ("Recording", "Rec_UI", "Recording"), ("GameMenu", "Game_UI", "GameMenu"), ("AR_Color", "Color_UI", "AR_Color"),
            ("CaptureScene", "Capture_UI", "CaptureScene"), ("SoundMatchGame", "Game2_UI", "SoundMatchGame"),
            ("CardMatchGame", "Game2_UI", "CardMatchGame"), ("Start_UI_Menu", "Game2_UI", "Start_UI_Menu"),
            ("CardPlay_GameMenu", "Game2_UI", "GameMenu"),   // the card game's way back opens GameMenu
        };
        foreach (var (target, anim, scene) in cases)
        {
            // Reloading AR_Page each round rebuilds it and reassigns back to the new
            // Back_Start_Menu_Control.
            SceneManager.LoadScene("AR_Page");
            Frames(2);
            SingletonObject<SoundManager>.Instance.PlaySingle(beep);   // still sounding when leaving
            back.Select_Level(target);
            Frames(2);
            string[] clones = Object.FindObjectsOfType(typeof(GameObject)).Select(o => o.name).Where(n => n.EndsWith("(Clone)")).ToArray();
            // Exactly one clone must exist, so neither an animation from the previous round nor a
            // second one for this target may survive.
            Assert.Equal(new[] { anim + "(Clone)" }, clones);
            for (int i = 0; i < 10 && Active == "Loading"; i++) Frames(1);
            Assert.Equal(scene, Active);
            // The sound manager's source must be silent once the target scene is active.
            Assert.False(SingletonObject<SoundManager>.Instance.GetComponent<AudioSource>().isPlaying);
        }
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void BookMenu_ChangeSceneGoesThroughPreloadCountingToHundred()
    {
        StageItem item = null;
        Scrollbar preBar = null;
        Text progress = null;
        Host.Scene("GameMenu", () =>
        {
            // The object's name, not a field, is the scene its OnClick opens.
            item = Add<StageItem>("SoundMatchGame");   // its name is the scene it opens
            item.panel = Add<StarBar>("StarBar").gameObject;
            for (int i = 0; i < 3; i++) new GameObject("Star" + i).transform.SetParent(item.panel.transform);
        });
        // Reads the on/off state of the three star children; stars count from the first.
        bool[] Stars() => Enumerable.Range(0, 3).Select(i => item.panel.transform.GetChild(i).gameObject.activeSelf).ToArray();
        Host.Scene("PreloadScene", () =>
        {
            var p = Add<Preloader>("Preloader");
            p.loadingBar = preBar = Add<Scrollbar>("Bar");
            p.loadingProgress = progress = Add<Text>("Progress");
        });
        Target("SoundMatchGame");
        SceneManager.LoadScene("GameMenu");
        Frames(2);
        Assert.Equal(new[] { false, false, false }, Stars());  // no score saved yet
        // A saved score of 2 under the game's key must light the first two stars once GameMenu is
        // loaded again.
        PlayerPrefs.SetInt(Game.SoundMatchGame.NAME, 2);
        SceneManager.LoadScene("GameMenu");
        Frames(2);
        Assert.Equal(new[] { true, true, false }, Stars());

        item.OnClick();
        Frames(1);
        Assert.Equal("PreloadScene", Active);
        var shown = new List<string>();
        // Records the progress text each frame for up to 200 frames, until PreloadScene hands over
        // to SoundMatchGame.
        for (int i = 0; i < 200 && Active == "PreloadScene"; i++)
        {
            Frames(1);
            shown.Add(progress.text);
        }
        Assert.Equal("SoundMatchGame", Active);
        // The stage manager must remember GameMenu as the scene the game was opened from.
        Assert.Equal("GameMenu", StageManager.Instance.oldScene);
        Assert.Contains("Loading 50 %", shown);
        Assert.Equal("Loading 100 %", shown.Last());
        Assert.Equal(1f, preBar.size);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void BookMenu_NoPictureKeepsCaptureButton_NotOpenPromptHides_SecondLevelTapIgnored()
    {
        Loading_Control.GO_Scene_Number = null;
        Host.Scene("Start_UI_Menu", MenuScene);
        Host.Scene("Loading", LoadingScene);
        Target("Read");
        Target("GameMenu");
        LoadingPrefabs();
        SceneManager.LoadScene("Start_UI_Menu");
        // Steps of 0.25 s let the prompt's 1 s lifetime be checked at 0.75 s and at 1 s.
        Frames(2, 0.25f);
        Assert.False(picture.activeSelf);             // no saved picture
        Assert.Equal(1f, capture.color.a);

        menu.Function_NotOpen();
        Assert.True(prompt.activeSelf);
        Assert.True(prompt.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("UI_Show"));
        // Three steps make 0.75 s, which is still under the prompt's 1 s.
        Frames(3, 0.25f);
        Assert.True(prompt.activeSelf);
        Frames(1, 0.25f);                             // hidden once its 1 s has passed
        Assert.False(prompt.activeSelf);

        menu.Select_Level("Read");
        // Both calls come in the same frame. The test expects the first target to win and no
        // second load to follow.
        menu.Select_Level("GameMenu");                // a quick second tap is ignored
        for (int i = 0; i < 12 && Active != "Read"; i++) Frames(1);
        Assert.Equal("Read", Active);
        Assert.Empty(Host.Errors);
    }
}
