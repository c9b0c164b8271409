using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Game;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vuforia;
using Xunit;

/// <summary>Jobs 17-18: the head photo and the sound match card game, and the rules they rest on.</summary>
public class PhotoMatchTests : SceneTest
{
    public PhotoMatchTests()
    {
        // The games' event hub is a static singleton that outlives Host.Reset: start from an empty one.
        typeof(Singleton<EventManager>).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Loading_Control.GO_Scene_Number = null;
        string dir = Path.Combine(Path.GetTempPath(), "photomatch-tests-" + System.Environment.ProcessId);
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
        Host.PersistentDataPath = Directory.CreateDirectory(dir).FullName;
        Host.Scene("Loading", () => new GameObject("LoadingBar"));
    }

    static string Active => SceneManager.GetActiveScene().name;

    // A UI button press: only a shown button can be pressed.
    static void Press(Button b, System.Action onClick)
    {
        Assert.True(b.gameObject.activeInHierarchy, b.name + " is hidden");
        onClick();
    }

    static T Child<T>(GameObject parent, string name) where T : Component
    {
        var c = Add<T>(name);
        c.transform.SetParent(parent.transform);
        return c;
    }

    [Fact]
    public void PhotoMatch_HeadPhotoCostumeStartsFrontCameraCaptureOpensPopupCloseRestoresUiSaveWritesAndLeaves()
    {
        Screen.SetResolution(320, 480, true); // a phone held upright
        GameObject ui = null, popupGo = null;
        Button close = null, capture = null;
        CaptureScript cap = null;
        PopupController popup = null;
        RawImage picture = null;
        Image bg = null, overlay = null, frame = null;
        var sprites = new[] { new Sprite { name = "Plain" }, new Sprite { name = "Girl" }, new Sprite { name = "Boy" } };
        Host.Build(() =>
        {
            ui = new GameObject("UI");
            var uic = ui.AddComponent<UIController>();
            uic.closeButton = close = Child<Button>(ui, "Close");
            uic.captureButton = capture = Child<Button>(ui, "CaptureButton");
            popupGo = new GameObject("Popup", typeof(RectTransform));
            popup = popupGo.AddComponent<PopupController>();
            popup.image = picture = Child<RawImage>(popupGo, "Picture");
            popup.frame = frame = Child<Image>(popupGo, "Frame");
            popup.mask = Child<Image>(popupGo, "Mask");
            foreach (Component c in new Component[] { picture, frame, popup.mask }) c.gameObject.AddComponent<AspectRatioFitter>();
            popup.overlay = overlay = Child<Image>(popupGo, "Overlay");
            overlay.color = Color.black;
            bg = Add<Image>("Background");
            cap = Add<CaptureScript>("Capture");
            var shot = cap.gameObject.AddComponent<Screenshot>();
            cap.ui = shot.ui = ui;
            cap.popup = shot.popup = popup;
            popup.screenshot = shot;
            cap.bg = bg;
            cap.sprites = sprites;
        });
        Frames(1);
        Assert.False(popupGo.activeSelf);
        Assert.False(close.gameObject.activeSelf);
        Assert.False(capture.gameObject.activeSelf);

        // The girl costume: her backdrop, the front camera on, the buttons shown.
        cap.GirlClicked();
        Assert.Same(sprites[1], bg.sprite);
        Assert.True(CameraDevice.Instance.IsStarted);
        Assert.Equal(CameraDevice.CameraDirection.CAMERA_FRONT, CameraDevice.Instance.Direction);
        Assert.True(close.gameObject.activeSelf);

        // Capture: the UI hides, the screenshot is saved and the popup pops in with it.
        string file = Path.Combine(Host.PersistentDataPath, "BRIBERIX_ARHead.png");
        Press(capture, cap.CaptureClicked);
        Frames(7);
        Assert.False(ui.activeSelf);
        Assert.True(File.Exists(file));
        Assert.True(popupGo.activeSelf);
        Assert.Equal(1f, popupGo.transform.localScale.x, 3);
        Assert.Equal(0.7f, overlay.color.a, 3);
        Assert.Equal(320, picture.texture.width);
        Assert.Equal(320f / 480, frame.GetComponent<AspectRatioFitter>().aspectRatio, 3); // width over height

        // Close: the popup shrinks away and the UI comes back.
        popup.Close();
        Frames(3);
        Assert.False(popupGo.activeSelf);
        Assert.Null(picture.texture);
        Assert.True(ui.activeSelf);

        // Capture again, then save: the photo is written and the app leaves for the start menu.
        Press(capture, cap.CaptureClicked);
        Frames(7);
        Assert.True(popupGo.activeSelf);
        File.Delete(file); // what is found after saving is the save's own file
        cap.SaveScreenshot();
        Frames(1);
        var saved = new Texture2D(1, 1);
        Assert.True(saved.LoadImage(File.ReadAllBytes(file)));
        Assert.Equal(480, saved.height);
        Assert.Equal("Loading", Active);
        Assert.Equal("Start_UI_Menu", Loading_Control.GO_Scene_Number);
        Assert.Empty(Host.Errors);
    }

    // ---- the sound match game ----

    SoundMatchGame game;
    Button play, submit, next;
    GameObject level, finish;
    Image right, wrong;
    ScanFrame scan;
    readonly Dictionary<string, TrackableBehaviour> cards = new Dictionary<string, TrackableBehaviour>();
    readonly List<string> heard = new List<string>();
    AudioClip lastClip;

    // The game scene: an AR camera looking down on the table, the level with its scan frame (300 px square
    // in the screen's middle), the buttons, cover, feedback images, the finish panel with one star per level,
    // and one image target per card id, its card plane (2x2 units) named by the id. Sounds are 0.1 s.
    void BuildGame(int maxLevel, params string[] ids)
    {
        Host.Build(() =>
        {
            var cam = Add<Camera>("ARCamera");
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0, 10, 0);
            cam.transform.rotation = Quaternion.Euler(90, 0, 0);
            level = new GameObject("Level");
            scan = new GameObject("ScanFrame", typeof(RectTransform)).AddComponent<ScanFrame>();
            scan.tag = "ScanFrame";
            ((RectTransform)scan.transform).sizeDelta = new Vector2(300, 300);
            scan.transform.position = new Vector3(512, 384, 0);
            scan.transform.SetParent(level.transform);
            play = Add<Button>("Play");
            submit = Add<Button>("Submit");
            next = Add<Button>("Next");
            var cover = Add<Image>("Cover");
            finish = new GameObject("FinishPanel");
            var stars = Child<ScorePanelController>(finish, "Stars");
            stars.MaxItem = maxLevel;
            stars.ScoreObject = Host.Prefab("Star");
            new GameObject("Front").transform.SetParent(stars.ScoreObject.transform);
            finish.SetActive(false);
            right = Add<Image>("Right");
            wrong = Add<Image>("Wrong");
            game = Add<SoundMatchGame>("Game");
            var fb = game.gameObject.AddComponent<FeedbackHandler>();
            fb.RightImage = right;
            fb.WrongImage = wrong;
            game.PlayButton = play;
            game.SubmitButton = submit;
            game.NextButton = next;
            game.Cover = cover.gameObject.AddComponent<Cover>();
            game.FinishPanel = finish;
            game.Level = level;
            game.Frame = scan;
            game.ValueObjects = ids.Select(id => new SoundMatchGameVO { Id = id, Sound = AudioClip.Create(id, 4410, 1, 44100, false) }).ToArray();
            game.MaxLevel = maxLevel;
            foreach (string id in ids)
            {
                var target = Add<ImageTargetBehaviour>("Target_" + id);
                target.gameObject.AddComponent<CardTrackableEventHandler>();
                var card = Child<CardController>(target.gameObject, id);
                card.gameObject.AddComponent<MeshRenderer>();
                card.transform.localScale = new Vector3(2, 0.01f, 2);
                card.Model = new GameObject(id + "Model");
                card.Model.transform.SetParent(card.transform);
                card.Model.SetActive(false);
                target.transform.position = new Vector3(5, 0, 0);
                cards[id] = target;
            }
        });
        ARController.OpenDeviceCamera(); // the AR camera runs while the game is played
    }

    // The player lays a card on the table, inside the scan frame or beside it, where the camera sees it.
    void Lay(string id, bool inFrame)
    {
        cards[id].transform.position = inFrame ? Vector3.zero : new Vector3(5, 0, 0);
        cards[id].SetStatus(TrackableBehaviour.Status.TRACKED);
    }

    GameObject Model(string id) => cards[id].transform.Find(id + "/" + id + "Model").gameObject;

    // Runs n frames of 0.1 s and notes each new clip the sound manager's effect source plays.
    void Run(int n)
    {
        Hear();
        for (int i = 0; i < n; i++)
        {
            Host.Frame(0.1f);
            Hear();
        }
    }

    void Hear()
    {
        AudioClip c = UnityEngine.Object.FindObjectOfType<SoundManager>()?.GetComponent<AudioSource>().clip;
        if (c != null && c != lastClip) heard.Add(c.name);
        lastClip = c;
    }

    void AssertHeard(params string[] clips)
    {
        Assert.Equal(clips, heard);
        heard.Clear();
    }

    int Score => (int)typeof(CardGame).GetField("mScore", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);

    [Fact]
    public void PhotoMatch_SoundMatchGamePlaysEachLevelChecksCardsInFrameGivesFeedbackThenStarsAndScore()
    {
        BuildGame(2, "dog", "cat");
        Run(12);
        string first = game.ValueObjects[0].Id, second = game.ValueObjects[1].Id; // the shuffled level order
        // Level 1: the cover fades away, the intro then the level's sound play, play and submit appear.
        AssertHeard("SoundMatchGame", first);
        Assert.False(game.Cover.gameObject.activeSelf);
        Assert.True(submit.gameObject.activeSelf);
        Assert.False(next.gameObject.activeSelf);
        Press(play, game.OnPlayButtonClicked);
        Assert.True(UnityEngine.Object.FindObjectOfType<SoundManager>().GetComponent<AudioSource>().isPlaying);

        // The right card beside the frame shows nothing; laid in it, its model shows. Submit: tick,
        // sounds, then the next button.
        cards[first].name = first; // its image target named by the card id, as IsCorrect's check takes it
        Lay(first, false);
        Run(2);
        Assert.False(Model(first).activeSelf);
        var firstCard = cards[first].GetComponentInChildren<CardController>();
        Assert.False(firstCard.IsCorrect); // in no frame, so not correct
        Lay(first, true);
        Run(2);
        Assert.True(Model(first).activeSelf);
        Assert.True(firstCard.IsCorrect);
        heard.Clear();
        Press(submit, game.OnSubmitButtonClicked);
        Run(4);
        AssertHeard("SFX_Right", "VoiceRight", "VoiceNext");
        Assert.True(right.gameObject.activeSelf);
        Assert.True(next.gameObject.activeSelf);
        Assert.False(submit.gameObject.activeSelf);

        // Level 2 behind the cover; the old card in the frame is wrong: cross, sounds, submit again.
        Press(next, game.OnNextButtonClicked);
        Run(14);
        AssertHeard("SoundMatchGame", second);
        Assert.False(right.gameObject.activeSelf);
        Press(submit, game.OnSubmitButtonClicked);
        Run(4);
        AssertHeard("SFX_Wrong", "VoiceWrong");
        Assert.True(wrong.gameObject.activeSelf);
        Assert.True(submit.gameObject.activeSelf);
        Assert.False(next.gameObject.activeSelf);

        // The right card replaces it: the last level ends in the finish panel, 1 star of 2 (one wrong
        // answer), the score saved and the camera closed.
        cards[first].SetStatus(TrackableBehaviour.Status.NOT_FOUND);
        Lay(second, true);
        Run(2);
        Assert.False(Model(first).activeSelf);
        Press(submit, game.OnSubmitButtonClicked);
        Run(45);
        Assert.Contains("SFX_Complete", heard);
        Assert.True(finish.activeSelf);
        Assert.False(level.activeSelf);
        var fronts = finish.GetComponentsInChildren<Transform>().Where(t => t.name == "Front").ToArray();
        Assert.Equal(2, fronts.Length);
        Assert.Equal(1f, fronts[0].localScale.x, 3);
        Assert.Equal(0f, fronts[1].localScale.x, 3);
        Assert.Equal(1, PlayerPrefs.GetInt(SoundMatchGame.NAME));
        Assert.False(CameraDevice.Instance.IsStarted);

        // Close leaves for the card games' menu.
        game.OnCloseButtonClicked();
        Run(1);
        Assert.Equal("Loading", Active);
        Assert.Equal("CardPlay_GameMenu", Loading_Control.GO_Scene_Number);

        // A second sound with a callback while the first one's wait runs: its callback runs once, at its end.
        int calls = 0;
        var sounds = SingletonObject<SoundManager>.Instance;
        sounds.PlaySingle(AudioClip.Create("a", 8820, 1, 44100, false), () => { });
        Run(1);
        sounds.PlaySingle(AudioClip.Create("b", 8820, 1, 44100, false), () => calls++);
        Run(1);
        Assert.Equal(0, calls);
        Run(3);
        Assert.Equal(1, calls);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PhotoMatch_CardGameScoreDropsPerWrongAnswerNeverBelowZeroAndSaveKeepsTheBest()
    {
        PlayerPrefs.SetInt(SoundMatchGame.NAME, 1); // an earlier best
        BuildGame(1, "dog");
        Run(12);
        // Submitting an empty frame is wrong: 1 -> 0, and a second wrong answer stays at 0.
        Press(submit, game.OnSubmitButtonClicked);
        Run(4);
        Assert.Equal(0, Score);
        Press(submit, game.OnSubmitButtonClicked);
        Run(4);
        Assert.Equal(0, Score);
        Lay("dog", true);
        Run(2);
        Press(submit, game.OnSubmitButtonClicked);
        Run(40);
        // No star, the camera closed at once, the earlier best kept.
        Assert.True(finish.activeSelf);
        Assert.All(finish.GetComponentsInChildren<Transform>().Where(t => t.name == "Front"), t => Assert.Equal(0f, t.localScale.x));
        Assert.False(CameraDevice.Instance.IsStarted);
        Assert.Equal(1, PlayerPrefs.GetInt(SoundMatchGame.NAME));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PhotoMatch_BackKeyLeavesTheCardGameForTheMenu()
    {
        BuildGame(1, "dog");
        Run(12);
        Host.Key(KeyCode.Return);
        Run(1);
        Assert.Equal("", Active);
        Host.Key(KeyCode.Escape);
        Run(1);
        Assert.Equal("Loading", Active);
        Assert.Equal("CardPlay_GameMenu", Loading_Control.GO_Scene_Number);
        Assert.Empty(Host.Errors);
    }

    // ---- rules ----

    [Fact]
    public void PhotoMatch_ScanFrameAnswerNeedsEveryRightCardWithMaxMatch0OrExactlyMaxMatchMatches()
    {
        var frame = Add<ScanFrame>("Frame");
        frame.RightCards = new[] { "dog", "cat" };
        var dog = Add<CardController>("dog");
        var cat = Add<CardController>("cat");
        var cow = Add<CardController>("cow");
        frame.Cards.AddRange(new[] { dog, cow });
        Assert.False(frame.GetAnswer()); // MaxMatch 0: cat missing
        frame.Cards.Add(cat);
        Assert.True(frame.GetAnswer()); // every right card, an extra wrong one does not count
        frame.MaxMatch = 1;
        Assert.False(frame.GetAnswer()); // two matches where exactly one is asked
        frame.Cards.Remove(cat);
        Assert.True(frame.GetAnswer());
        frame.Cards.Clear();
        Assert.False(frame.GetAnswer());
    }

    static Corner Box(float x0, float y0, float x1, float y1) => new Corner
    {
        BottomLeft = new Vector3(x0, y0), TopLeft = new Vector3(x0, y1), TopRight = new Vector3(x1, y1), BottomRight = new Vector3(x1, y0)
    };

    [Fact]
    public void PhotoMatch_CornerContainsAnotherOnlyWhenAllFourCornersAreInside()
    {
        Corner frame = Box(100, 100, 400, 400);
        Assert.True(frame.ContainsCorner(Box(150, 120, 300, 380)));
        Assert.True(frame.ContainsCorner(Box(100, 100, 400, 400))); // edges count as inside
        Assert.False(frame.ContainsCorner(Box(150, 120, 401, 380))); // one side sticks out
        Assert.False(frame.ContainsCorner(Box(150, 50, 300, 380)));  // below
        // Corners given in any order (a card seen turned over) span the same box.
        Corner turned = new Corner { BottomLeft = new Vector3(300, 380), TopLeft = new Vector3(300, 120), TopRight = new Vector3(150, 120), BottomRight = new Vector3(150, 380) };
        Assert.True(frame.ContainsCorner(turned));
    }
}
