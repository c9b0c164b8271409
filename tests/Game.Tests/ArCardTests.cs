/*
 * Drives the AR book's single camera scene through tracking states and input to check the button
 * pages, the colouring page and the magic cards. Build assembles the scene inside Host.Build from
 * small helpers and keeps, in an Ar record, the objects the tests move or inspect. Each test marks
 * image targets as seen or lost with See, moves cards, clicks or drags at fixed screen points and
 * steps frames before asserting. The constructor clears static mode flags and empties a
 * persistent-data folder, because the scene keeps state in statics and in saved PNG files that
 * would otherwise carry from one test into the next.
 */
using System;
using System.IO;
using System.Linq;
using talvirel;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using Xunit;

/// <summary>Jobs 12-14: the AR book's button pages, colouring page and magic cards, all in one AR camera scene.</summary>
public class ArCardTests : SceneTest
{
    // Camera at z -10, orthographic size 5: 76.8 pixels a unit, screen centre on the origin.
    static readonly Vector3 CloseAt = new Vector3(972, 729, 0), DuckAt = new Vector3(512, 384, 0), PigAt = new Vector3(512, 392, 0);
    /// <summary>
    /// Index of the dog among the eight animal cards; MagicCards names that card
    /// "Card_Dog_ImageTarget" and the dog test uses the same index for its card and its farm.
    /// </summary>
    const int Dog = 7;
    const string Album = "/mnt/sdcard/DCIM";  // where the colouring photo is moved (a fixed Android path)

    /// <summary>
    /// xUnit constructs the class again for each test, so this runs before every test.
    /// </summary>
    public ArCardTests()
    {
        // Mode flags a previous test may have left set (the scene resets only some of them).
        AR_Button_Control.Start_ARButton = false;
        AR_Button_Collider.Is_TouchHome = AR_Button_Collider.Is_TouchP9 = false;
        DM_Video_Manager.DM_Show = Puzzle_Control.Is_Target_Puzzle = Touch_Move_Object.Is_TouchPicture = false;
        Dog_Environment_Control.In_Home_number = 0;
        // The folder name carries the process id, so parallel test processes do not share it; it
        // is deleted and recreated, so each test starts with no saved pictures such as
        // "1_Pig.png".
        string dir = Path.Combine(Path.GetTempPath(), "arcard-tests-" + Environment.ProcessId);
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
        Host.PersistentDataPath = Directory.CreateDirectory(dir).FullName;
    }

    /// <summary>
    /// Handles to the objects Build creates that the tests later move, mark as seen or check.
    /// </summary>
    sealed class Ar
    {
        public GameObject Cam, EnvCard, Page0, Page1, Card0, Card1, ColourPage, PictureCenter, Countdown, P9Controls;
        public GameObject[] Cards;
        public AudioSource Narration, HomeMusic, ColourMusic;
        public New_Capture_Camera Capture;
        public Control_Rotation_Size Rot;
        public Material PigMat;
    }

    /// <summary>
    /// Builds the whole AR camera scene and returns the handles. The colouring page, the magic
    /// cards and the AR button are separate targets, so one scene can serve every test.
    /// </summary>
    static Ar Build()
    {
        var s = new Ar();
        Host.Build(() =>
        {
            // Tagged MainCamera and carrying the AudioListener the P9 test expects to be switched
            // off and back on.
            var cam = s.Cam = new GameObject("ARCamera", typeof(Camera), typeof(AudioListener), typeof(ARController)) { tag = "MainCamera" };
            // Ten units back along -z, so rays from screen points travel +z onto targets lying at
            // z 0.
            cam.transform.position = new Vector3(0, 0, -10);
            var show = cam.AddComponent<AR_Show_Control>();
            // The turn-and-size panel starts hidden; the duck test expects a tap to show it and
            // the scenery card to hide it.
            s.Rot = Add<Control_Rotation_Size>("Rotation_Size");
            (s.Rot.Is_PC, s.Rot.Rotation_Size_UI) = (true, Off("Rotation_Size_UI"));
            Add<AstarPath>("AStar");
            // One sparkle prefab with a 0.5 s particle system is shared by the duck, the dog and
            // the pond; the tests find "Sparkle(Clone)" under the card it played on.
            var sparkle = Host.Prefab("Sparkle");
            var ps = sparkle.AddComponent<ParticleSystem>();
            ps.duration = 0.5f;
            sparkle.AddComponent<Particle_Control>().Get_Particle = ps;
            show.Magic_Card_Control_CS = MagicCards(s, cam, sparkle);
            show.New_Capture_Camera_CS = s.Capture = Colouring(s, cam);
            // The video page is wired with hidden prompt and video objects; no test below inspects
            // it.
            var dm = show.DM_Video_Manager_CS = Add<DM_Video_Manager>("DM_Video");
            dm.DM_ImageTarget = Target("DM_ImageTarget");
            dm.DMVideo_Control = dm.gameObject.AddComponent<MPMP>();
            dm.DM_Video_Show = Off("DM_Video_Show");
            dm.Not_NetWork_LoadVideo_Prompt = Off("DM_Prompt");
            dm.Not_NetWork_LoadVideo_PromptText = Add<Text>("DM_Prompt_Text");
            ArButton(s, cam);
        });
        return s;
    }

    // Eight animal cards (0 the duck, 7 the dog) and the scenery card with pond, farm and sea.
    static Magic_Card_Control MagicCards(Ar s, GameObject cam, GameObject sparkle)
    {
        // Arrays are indexed by card: index i pairs card i with animal i and its scenery object i.
        var m = Add<Magic_Card_Control>("Magic_Card");
        (m.Prompt_UI, m.AR_Camera) = (new GameObject("Magic_Prompt"), cam);
        m.Environment_Card_ImageTarget = s.EnvCard = Target("Card_Environment_ImageTarget");
        m.All_Card_Scene = Host.Prefab("All_Card_Scene");
        var pond = Host.Prefab("Pond");
        pond.AddComponent<Animator>();
        pond.AddComponent<Environment_Particle_Add>().ParticleObject = sparkle;
        // Pond, farm and sea, in the order Scenery reports them.
        m.Environment_Object = new[] { pond, Host.Prefab("Farm"), Host.Prefab("Sea") };
        m.Animail_Card_ImageTarget = s.Cards = new GameObject[8];
        m.Animail_Object = new GameObject[8];
        m.Animal_Environment_Object = new GameObject[8];
        for (int i = 0; i < 8; i++)
        {
            // Only the duck and dog cards get named targets here; the fish, sheep and cow tests
            // rename cards 3, 5 and 2 before the first frame.
            s.Cards[i] = Target(i == 0 ? "Card_Duck_ImageTarget" : i == Dog ? "Card_Dog_ImageTarget" : "Card" + i);
            // Placeholder animals and shows; the duck and dog replace slots 0 and 7 below, and the
            // scenery test looks for "Animal1(Clone)", "Show1(Clone)" and "Show3(Clone)" among
            // these.
            m.Animail_Object[i] = Host.Prefab("Animal" + i);
            m.Animal_Environment_Object[i] = Host.Prefab("Show" + i);
        }

        var duck = m.Animail_Object[0] = Host.Prefab("Duck_Object");
        duck.AddComponent<BoxCollider>();
        var d = duck.AddComponent<Duck_Status>();
        d.Show_Down_Animation = Anim(duck, "Show_Down");
        d.Duck_Animation = Anim(duck, "Duck_Animation").gameObject;
        Child(d.Duck_Animation, "Body").AddComponent<MeshRenderer>();
        // An empty array of three swim points; the environment prefab below carries three
        // "Duck_Swim_Move_Pos" children with the matching names.
        d.Swim__Move_pos = new GameObject[3];
        (d.Swim_Move_Speed, d.Rotate_line, d.dis, d.ParticleObject) = (0.1f, 0.5f, 0.2f, sparkle);
        Tappable(duck, d.Duck_Animation, "Quack");
        var water = m.Animal_Environment_Object[0] = Host.Prefab("Duck_Environment_Animation");
        // The diving point lies at (1, 0, 0) under the environment; the duck test expects the duck
        // there one frame after the scenery card is seen.
        Child(water, "Duck_Diving_Pos", new Vector3(1, 0, 0));
        // i % 2 * 2 gives z 0, 2, 0, so the swim points are (2, 0, 0), (3, 0, 2) and (4, 0, 0).
        for (int i = 0; i < 3; i++) Child(water, "Duck_Swim_Move_Pos" + i, new Vector3(2 + i, 0, i % 2 * 2));
        // The sign under the duck's environment carries LookAtCamera.
        Child(water, "Sign").AddComponent<LookAtCamera>();

        var dog = m.Animail_Object[Dog] = Host.Prefab("Dog_Object");
        dog.AddComponent<BoxCollider>();
        var g = dog.AddComponent<Dog_Status>();
        var ai = g.ailerp = dog.AddComponent<AILerp>();
        // The path follower starts disabled.
        ai.enabled = false;
        (g.Dog_ani, g.Dog_Show_Control) = (Anim(dog, "Dog_ani"), Anim(dog, "Dog_Show"));
        g.Control_Dog_renderer = Child(dog, "Body").AddComponent<MeshRenderer>();
        (g.Dog_Start_Status, g.ParticleObject) = (new[] { "Idle", "Wag" }, sparkle);
        Tappable(dog, g.Dog_ani.gameObject, "Woof");
        var farm = m.Animal_Environment_Object[Dog] = Host.Prefab("Dog_Environment_Animation");
        // The dog's show point at (0, 0, -3); the dog test expects the dog to end there after
        // herding.
        Child(farm, "Dog_Show_Pos", new Vector3(0, 0, -3));
        // The sheep pen at (6, 0, -3); each sheep has to reach it for In_Home_number to count 4.
        var home = Child(farm, "Sheep_Home", new Vector3(6, 0, -3)).transform;
        var grass = new[] { Child(farm, "Grass0", new Vector3(-3, 0, 5)), Child(farm, "Grass1", new Vector3(3, 0, 5)) };
        // Four sheep at x -3, -1, 1, 3 on z 2, between the two grass patches at z 5.
        for (int i = 0; i < 4; i++)
        {
            var sheep = Child(farm, "Sheep" + i, new Vector3(2 * i - 3, 0, 2));
            // Tagged "Sheep" and given colliders; the test comment says the dog chases them and
            // touched ones walk home.
            sheep.tag = "Sheep";
            sheep.AddComponent<BoxCollider>();
            var c = sheep.AddComponent<Dog_Environment_Control>();
            (c.ailerp, c.Random_Move_Pos, c.Move_Home_Pos, c.Sheep_Object) = (sheep.AddComponent<AILerp>(), grass, home, Anim(sheep, "Sheep_ani"));
            // Speed 1 for each sheep's path follower.
            c.ailerp.speed = 1;
        }
        return m;
    }

    /// <summary>
    /// Makes an animal respond to a tap: the "Touch" state on its animation object, a move
    /// animator, and a sound prefab fed with a 1 s clip (44100 samples at 44100 Hz) named after the
    /// animal's call.
    /// </summary>
    static void Tappable(GameObject animal, GameObject anim, string sound)
    {
        var t = animal.AddComponent<Touch_AnimationSound>();
        (t.Animal_Animation, t.Animal_Move_Animation, t.Add_Sound_Object) = (anim, Anim(animal, "Move").gameObject, Host.Prefab("Animal_Sound"));
        // The duck test finds this player's clone under the camera and checks its clip name.
        t.Add_Sound_Object.AddComponent<AudioSource>();  // a plain player: the tap gives it the animal's sound
        (t.Self_Sound, t.Play_Animation, t.Play_Initial_Animation) = (AudioClip.Create(sound, 44100, 1, 44100, false), "Touch", "Idle");
    }

    // The colouring page: capture quad with its render camera, timer, picture UI, and the pig saved hidden.
    static New_Capture_Camera Colouring(Ar s, GameObject cam)
    {
        // The capture quad's scale of 4 by 3 matches the four corner markers at x ±2 and y ±1.5
        // set below.
        var c = Add<New_Capture_Camera>("Capture_Quad");
        c.gameObject.AddComponent<MeshRenderer>();
        c.transform.localScale = new Vector3(4, 3, 0.01f);
        c.Capture_Camera = Child(c.gameObject, "Capture_Camera");
        // The capture camera renders into a 64 by 48 texture; the colouring tests expect the pig
        // material's texture to have exactly that size after a capture.
        c.Capture_Camera.AddComponent<Camera>().targetTexture = new RenderTexture(64, 48, 24);
        c.angle_obj = new[] { (-2, 1.5f), (2, 1.5f), (2, -1.5f), (-2, -1.5f) }.Select(p => Obj("Corner", new Vector3(p.Item1, p.Item2, 0))).ToArray();
        // One colouring page only; the colouring test expects that seeing it leaves the
        // simultaneous-target hint at 1.
        c.ImageTarget = new[] { s.ColourPage = Target("Page_Pig") };
        c.Check_Camera = c.AR_Camera = cam;
        c.Check_Range = Off("Check_Range");
        c.Timer_UI_All_Object = Off("Timer");
        (c.Timer_Number_Run, c.Timer_Run) = (Anim(c.Timer_UI_All_Object, "Number"), Anim(c.Timer_UI_All_Object, "Ring"));
        c.Start_Music = s.ColourMusic = Sound(new GameObject("Colour_Music"), "Tada");
        c.Music_Control = Enumerable.Range(0, 5).Select(i => Sound(new GameObject("Music" + i), "Loop" + i)).ToArray();
        // The same name is given to the pig's image reader, and the capture is saved as
        // "1_Pig.png" in the persistent-data folder.
        c.Set_Capture_Texture_Name = new[] { "1_Pig" };
        c.Picture_UI = Off("Picture_Button");
        c.AR_UI = new GameObject("AR_UI");
        // Five units in front of the camera, so at world (0, 0, -5); the posing steps reparent the
        // pig here.
        c.Picture_CenterObject = s.PictureCenter = Child(cam, "Picture_Center", new Vector3(0, 0, 5));
        c.Picture_Frame = Off("Picture_Frame");
        c.Prompt_UI = Off("Colour_Prompt");
        c.Show_PictureUI_obj = Off("Show_Picture");
        c.Get_Touch_Picture = Add<RawImage>("Snapshot");
        c.SavePicture_Text_obj = Off("Saving");
        c.SavePicture_InfoText_obj = Off("Save_Question");
        // Half a second for the "saving" text; the colouring test waits six frames for it to go.
        c.Set_ShowSave_Picture_Time = 0.5f;
        var pig = Host.Prefab("Pig_Color");
        pig.SetActive(false);  // saved hidden: shown once the colouring is captured
        pig.AddComponent<BoxCollider>();
        var move = pig.AddComponent<Touch_Move_Object>();
        (move.Is_PC, move.enabled) = (true, false);
        var img = pig.AddComponent<AR_Color_Get_Image>();
        (img.Set_Capture_Texture_Name, img.Change_material) = ("1_Pig", s.PigMat = new Material());
        img.Picture_HideObject = new[] { Child(pig, "Stand") };
        // A tail collider is listed for the image reader.
        img.Color_Objl = new Collider[] { Child(pig, "Tail").AddComponent<BoxCollider>() };
        c.Color_Animal_Object = new[] { pig };
        return c;
    }

    // Page 0 (home) and page 1 (P9 game) away from the origin, each card carrying a pointer for its page's button.
    static void ArButton(Ar s, GameObject cam)
    {
        // Pages sit at x 100 and 120 and each card on the same x at z 10, so every pointer starts
        // ten units from its page's button and nothing opens until a test moves the card onto the
        // page.
        var b = Add<AR_Button_Control>("AR_Button");
        b.Page_ImageTarget = new[] { s.Page0 = Target("Home_Page", 100), s.Page1 = Target("P9_Page", 120) };
        b.Card_ImageTarget = new[] { s.Card0 = Target("Home_Card", 100, 10), s.Card1 = Target("P9_Card", 120, 10) };
        // The pointer hangs at the card's origin and the button at the page's origin, so setting
        // the card's position to the page's puts the two colliders on top of each other.
        Pointer(s.Card0, Child(s.Page0, "Home_Check"));
        Pointer(s.Card1, Child(s.Page1, "P9_Check"));
        b.Add_Show_Object = new[] { Host.Prefab("Home_Scene"), Host.Prefab("P9_Game") };
        // Two empty slots for the scenes each page adds.
        b.Get_Add_Object = new GameObject[2];
        // Hidden when the P9 game starts and shown again by close, as the first test checks.
        b.P9_Control_Hide = new[] { s.P9Controls = new GameObject("P9_Controls") };
        // Five-second clips (220500 samples at 44100 Hz), long enough to still be playing when the
        // tests check isPlaying a few frames later.
        b.Play_Start_Home_Narration = s.Narration = Sound(new GameObject("Home_Narration"), "Home", 5);
        b.Play_Home_BackgroundMusic = s.HomeMusic = Sound(new GameObject("Home_Music"), "Music", 5);
        (b.Prompt_UI, b.AR_Camera) = (new GameObject("AR_Prompt"), cam);
        b.TimeAnimation_Object = s.Countdown = Off("Countdown");
        b.TimeAnimation = s.Countdown.AddComponent<Animator>();
        // The countdown state is set to last 3 s; the first test waits it out before expecting the
        // P9 game.
        b.TimeAnimation.SetStateLength("Time1", 3);
        b.TimeAnimation.Play("Time1");  // the countdown controller's entry state
        var close = Add<Current_hastily_stick_CloseButton>("Close");
        // The square sits at viewport (0.95, 0.95) with a 0.05 size; on a 1024 by 768 screen 0.95
        // gives 972.8 and 729.6, so CloseAt (972, 729) lands inside it.
        close.Close_UI = Add<GUITexture>("Close_UI");  // a small square at the top right
        (close.Close_UI.transform.position, close.Close_UI.transform.localScale) = (new Vector3(0.95f, 0.95f, 0), new Vector3(0.05f, 0.05f, 1));
        close.Touch_Sound = Sound(close.gameObject, "Click");
    }

    /// <summary>
    /// Gives the page's button a collider and the card a collider-carrying pointer that knows which
    /// button it has to touch.
    /// </summary>
    static void Pointer(GameObject card, GameObject button)
    {
        button.AddComponent<BoxCollider>();
        var p = Child(card, "Pointer");
        p.AddComponent<BoxCollider>();
        p.AddComponent<AR_Button_Collider>().Collider_Object = button;
    }

    static GameObject Obj(string name, Vector3 at)
    {
        var g = new GameObject(name);
        g.transform.position = at;
        return g;
    }

    /// <summary>
    /// An image target at (x, 0, z) whose tracking status See can change; with no arguments it sits
    /// at the origin under the screen centre.
    /// </summary>
    static GameObject Target(string name, float x = 0, float z = 0)
    {
        var g = Obj(name, new Vector3(x, 0, z));
        g.AddComponent<ImageTargetBehaviour>();
        return g;
    }

    /// <summary>
    /// Adds an animator on a new child, so the animator can be found by child index or name.
    /// </summary>
    static Animator Anim(GameObject parent, string name) => Child(parent, name).AddComponent<Animator>();

    /// <summary>
    /// Sets every given target to TRACKED or NOT_FOUND at once; the scene notices only on the
    /// frames that follow.
    /// </summary>
    static void See(bool seen, params GameObject[] targets)
    {
        foreach (var t in targets)
            t.GetComponent<TrackableBehaviour>().CurrentStatus = seen ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NOT_FOUND;
    }

    /// <summary>
    /// Parents without keeping world position, then sets the local position, so a child given (1,
    /// 0, 0) under a parent at the origin sits at world (1, 0, 0).
    /// </summary>
    static GameObject Child(GameObject parent, string name, Vector3 at = default)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent.transform, false);
        g.transform.localPosition = at;
        return g;
    }

    /// <summary>
    /// A created-inactive object, so tests can assert the code made it visible.
    /// </summary>
    static GameObject Off(string name) { var g = new GameObject(name); g.SetActive(false); return g; }

    /// <summary>
    /// A one-channel clip at 44100 Hz lasting the given seconds, named so tests can tell which
    /// sound played.
    /// </summary>
    static AudioSource Sound(GameObject g, string clip, float seconds = 1)
    {
        var a = g.AddComponent<AudioSource>();
        a.clip = AudioClip.Create(clip, (int)(44100 * seconds), 1, 44100, false);
        return a;
    }

    /// <summary>
    /// Zero until the scene sets the hint, then the last value it gave.
    /// </summary>
    static int MaxTargets => VuforiaUnity.GetHint(VuforiaUnity.VuforiaHint.HINT_MAX_SIMULTANEOUS_IMAGE_TARGETS);
    /// <summary>
    /// Checks only the animator's base layer.
    /// </summary>
    static bool Is(Animator a, string state) => a.GetCurrentAnimatorStateInfo(0).IsName(state);
    /// <summary>
    /// GameObject.Find returns only active objects, so this is false both for missing and for
    /// hidden objects.
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name) != null;
    /// <summary>
    /// Within a hundredth of a unit.
    /// </summary>
    static bool Near(Vector3 a, Vector3 b) => (a - b).magnitude < 0.01f;
    /// <summary>
    /// Comma-joined names of the scenery clones now active, in pond, farm, sea order; "" when none
    /// shows, "Pond" when only the pond does.
    /// </summary>
    static string Scenery() => string.Join(",", new[] { "Pond", "Farm", "Sea" }.Where(n => Shown(n + "(Clone)")));

    /// <summary>
    /// Press, move and release, each followed by one 0.1 s frame, so the scene sees the three mouse
    /// phases on separate frames.
    /// </summary>
    static void Drag(Vector3 from, Vector3 to)
    {
        foreach (Action input in new Action[] { () => Host.MouseDown(from), () => Host.MouseMove(to), () => Host.MouseUp(to) })
        {
            input();
            Host.Frame(0.1f);
        }
    }

    // ---- job 12: AR button ----

    [Fact]
    public void ArCard_ArButton_OpensHomeOnPage0_CountsDownToTheGameOnPair1_CloseRestores()
    {
        // Builds the scene for this test.
        var s = Build();
        var listener = s.Cam.GetComponent<AudioListener>();
        // The first frame sets the camera's focus mode.
        Frames(1);
        // The scene asks for continuous autofocus.
        Assert.Equal(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO, CameraDevice.Instance.FocusModeSetting);
        See(true, s.Page0, s.Card0); Frames(2);  // found: two targets at once; the pointer is off the button
        // Page and card together raise the simultaneous-target hint to 2.
        Assert.Equal(2, MaxTargets);
        Assert.False(Shown("Home_Scene(Clone)"));
        // The card's pointer now overlaps the home button's collider.
        s.Card0.transform.position = s.Page0.transform.position;
        Frames(2);  // the card's pointer on the home button
        var home = GameObject.Find("Home_Scene(Clone)");
        // The home scene is added under page 0, so it follows that target.
        Assert.Same(s.Page0.transform, home.transform.parent);
        Assert.True(s.Narration.isPlaying && s.HomeMusic.isPlaying);
        See(false, s.Page0); Frames(1);  // page 0 lost: scene, narration and music go
        Assert.False(home.activeSelf || s.HomeMusic.isPlaying || s.Narration.isPlaying);
        See(true, s.Page0); Frames(1);
        Assert.True(home.activeSelf && s.HomeMusic.isPlaying);

        // Card pulled back to z 10 so the close does not immediately reopen the home scene.
        s.Card0.transform.position = new Vector3(100, 0, 10);
        Click(CloseAt);  // close with page 0 in view: the home scene, narration and music go
        // Unity's overloaded equality treats a destroyed object as null, so this checks the home
        // scene was destroyed rather than hidden.
        Assert.True(home == null);
        Assert.False(s.HomeMusic.isPlaying || s.Narration.isPlaying);
        s.Card0.transform.position = s.Page0.transform.position;
        Frames(2);  // opened again: the music with it
        Assert.True(Shown("Home_Scene(Clone)") && s.HomeMusic.isPlaying);
        See(false, s.Page0, s.Card0);
        s.Card0.transform.position = new Vector3(100, 0, 10);
        Click(CloseAt);  // one target again
        Assert.Equal(1, MaxTargets);

        // Pair 1 sits at x 120, so its pointer and button overlap only after the card is moved
        // onto the page.
        See(true, s.Page1, s.Card1);
        s.Card1.transform.position = s.Page1.transform.position;
        Frames(2);
        // The countdown object, created inactive, shows once the pointer touches the P9 button.
        Assert.True(s.Countdown.activeSelf);
        Frames(20);
        // Countdown not over yet: no game.
        Assert.False(Shown("P9_Game(Clone)"));
        Frames(15);  // the 3 s countdown ends: the game, with its own sound
        Assert.True(Shown("P9_Game(Clone)"));
        // The game hides the P9 controls and switches off the camera's listener.
        Assert.False(s.Countdown.activeSelf || listener.enabled || s.P9Controls.activeSelf);
        See(false, s.Page1, s.Card1);
        Click(CloseAt);
        // Close puts back the listener and the P9 controls and removes the game.
        Assert.True(s.P9Controls.activeSelf && listener.enabled);
        Assert.False(Shown("P9_Game(Clone)"));
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Runs pair 1's countdown while pair 0 is pointed at the home button, then closes with both
    /// pointers away.
    /// </summary>
    [Fact]
    public void ArCard_ArButton_Pair1CountdownKeepsPage0Shut_AndAPointerTakenAwayNoLongerCounts()
    {
        var s = Build();
        Frames(1);
        See(true, s.Page1, s.Card1);
        s.Card1.transform.position = s.Page1.transform.position;
        Frames(2);
        Assert.True(s.Countdown.activeSelf);
        // Page 0 is seen and pointed at mid-countdown; the test expects it to open nothing.
        See(true, s.Page0, s.Card0);  // page 0 with its card on the home button meanwhile
        s.Card0.transform.position = s.Page0.transform.position;
        Frames(40);
        // Forty frames outlast the three-second countdown.
        Assert.True(Shown("P9_Game(Clone)"));
        Assert.False(Shown("Home_Scene(Clone)") || s.HomeMusic.isPlaying || s.Narration.isPlaying);

        See(false, s.Page1, s.Card1);
        // Both cards moved to z 10 away from their buttons before closing.
        s.Card0.transform.position = s.Card1.transform.position = new Vector3(100, 0, 10);
        Frames(1);  // both pointers off their buttons
        Click(CloseAt);
        // Page 0 and card 0 are still TRACKED from before, yet with the pointer away nothing
        // opens.
        Frames(3);  // pair 0 seen again, pointer away: nothing opens
        // Close leaves the button mode flag set.
        Assert.True(AR_Button_Control.Start_ARButton);
        Assert.False(Shown("Home_Scene(Clone)"));
        Assert.Empty(Host.Errors);
    }

    // ---- job 13: AR colouring ----

    [Fact]
    public void ArCard_Colouring_CapturesThePage_ShowsThePig_PosesSnapsAndSaves()
    {
        // Builds the scene and walks the colouring page through capture, posing, snapshot and
        // save.
        var s = Build();
        var c = s.Capture;
        Frames(1);
        See(true, s.ColourPage); Frames(2);  // the capture frame and the countdown
        Assert.True(c.Check_Range.activeSelf && c.Timer_UI_All_Object.activeSelf);
        // Only the colouring page is a target here, so the hint is 1.
        Assert.Equal(1, MaxTargets);
        Frames(12);  // 1 s: the page is grabbed, the pig shows in those colours
        var pig = GameObject.Find("Pig_Color(Clone)");
        // The pig clone sits under the colouring page.
        Assert.Same(s.ColourPage.transform, pig.transform.parent);
        // The capture is written as the page's name plus ".png".
        Assert.True(File.Exists(Path.Combine(Host.PersistentDataPath, "1_Pig.png")));
        // Captured texture matches the 64 by 48 render target.
        Assert.Equal((64, 48), (s.PigMat.mainTexture.width, s.PigMat.mainTexture.height));
        Assert.True(c.Picture_UI.activeSelf && s.ColourMusic.isPlaying);
        Assert.False(c.Check_Range.activeSelf || c.Timer_UI_All_Object.activeSelf);

        // One press-and-release moves the pig onto the camera's picture centre and shows the
        // frame.
        c.Picture_Down(); c.Picture_Up();  // picture button: pose the pig before the camera
        Assert.Same(s.PictureCenter.transform, pig.transform.parent);
        Assert.True(c.Picture_Frame.activeSelf);
        Drag(PigAt, PigAt + new Vector3(100, 0, 0));  // the first drag moves it
        // 100 pixels right is 100 / 76.8 ≈ 1.30 units; PigAt is 8 pixels above centre, 8 / 76.8 ≈
        // 0.104, within 0.01 of 0.1.
        Assert.True(Near(new Vector3(100 / 76.8f, 0.1f, 0), pig.transform.position));

        c.Picture_Down();  // second press: it does not move the pig; the snapshot and the save question
        Drag(PigAt + new Vector3(100, 0, 0), PigAt);
        // Same position as before the second drag.
        Assert.True(Near(new Vector3(100 / 76.8f, 0.1f, 0), pig.transform.position));
        c.Picture_Up();
        Frames(1);
        Assert.True(c.SavePicture_InfoText_obj.activeSelf && c.Show_PictureUI_obj.activeSelf && c.AR_UI.activeSelf);
        // The snapshot has the screen's size, 1024 by 768.
        Assert.Equal((1024, 768), (c.Get_Touch_Picture.texture.width, c.Get_Touch_Picture.texture.height));
        // Remembers whether the card folder existed, so the test removes only what the save
        // created.
        bool hadCard = Directory.Exists("/mnt/sdcard");
        // Files already there are excluded, so only the new photo is checked and deleted.
        var before = Directory.Exists(Album) ? Directory.GetFiles(Album) : new string[0];
        c.Yes_Save_picture();
        Frames(1);  // saved into the album; the pig back on its page
        var added = Directory.GetFiles(Album).Except(before).ToArray();
        var photo = new Texture2D(1, 1);
        // LoadImage succeeding shows the saved bytes decode as an image; the length check comes
        // first so added[0] is read only when one file was added.
        bool png = added.Length == 1 && photo.LoadImage(File.ReadAllBytes(added[0]));
        // Cleanup happens before the asserts, so a failing assert leaves no photo or folder
        // behind.
        foreach (string f in added) File.Delete(f);
        if (!hadCard && Directory.Exists("/mnt/sdcard")) Directory.Delete("/mnt/sdcard", true);
        Assert.True(png && added[0].Contains("ARColor_View_"));
        Assert.Equal((1024, 768), (photo.width, photo.height));
        // After saving, the pig is back under the page at its origin.
        Assert.Same(s.ColourPage.transform, pig.transform.parent);
        Assert.True(Near(Vector3.zero, pig.transform.localPosition));
        // Six frames outlast the 0.5 s saving time.
        Frames(6);  // "saving" goes; the pig is shown on the page again
        Assert.False(c.SavePicture_Text_obj.activeSelf);
        Assert.True(pig.activeSelf && c.Picture_UI.activeSelf);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Loses the page during the countdown, after the capture and while posing, then closes and
    /// captures with no camera picture.
    /// </summary>
    [Fact]
    public void ArCard_Colouring_LosingThePageStopsTheCountdownAndHidesThePig_ButNotWhilePosing()
    {
        var s = Build();
        var c = s.Capture;
        Frames(1);
        See(true, s.ColourPage); Frames(4);
        // Ten frames without the page: the countdown is dropped and no file is written.
        See(false, s.ColourPage); Frames(10);  // lost mid-countdown: nothing captured
        Assert.False(c.Check_Range.activeSelf || c.Timer_UI_All_Object.activeSelf);
        Assert.False(File.Exists(Path.Combine(Host.PersistentDataPath, "1_Pig.png")));
        // Seen again, the countdown starts over, and seven frames leave it still running.
        See(true, s.ColourPage); Frames(7);  // found again: the countdown starts over
        Assert.True(c.Timer_UI_All_Object.activeSelf);
        Frames(6);
        // By now the capture has happened, so the pig clone exists.
        var pig = GameObject.Find("Pig_Color(Clone)");
        See(false, s.ColourPage); Frames(1);  // lost after the capture: pig and button hidden
        Assert.False(pig.activeSelf || c.Picture_UI.activeSelf);
        See(true, s.ColourPage); Frames(1);
        Assert.True(pig.activeSelf && c.Picture_UI.activeSelf);
        c.Picture_Down(); c.Picture_Up();
        // While posing, the pig hangs under the camera rather than the page, so losing the page
        // does not hide it.
        See(false, s.ColourPage); Frames(1);  // lost while posing: the pig stays before the camera
        Assert.True(pig.activeSelf && c.Picture_UI.activeSelf);
        Click(CloseAt);  // close clears the colouring
        // Destroyed by close, so Unity's equality reports null.
        Assert.True(pig == null);
        Assert.False(New_Capture_Camera.Show_AR_Color || c.Picture_UI.activeSelf || c.Picture_Frame.activeSelf);
        // From now on the renderer returns null instead of a screen-sized blank.
        VuforiaRenderer.Instance.SetVideoBackgroundTexture(null);  // no camera picture: nothing captured
        // The "1_Pig.png" saved earlier in this test is still there for the pig's colours.
        See(true, s.ColourPage); Frames(14);  // the pig shows in the colours captured before
        // The texture keeps the 64 by 48 size of the earlier capture.
        Assert.Equal((64, 48), (s.PigMat.mainTexture.width, s.PigMat.mainTexture.height));
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Writes PNGs before building, so the loaders find them on their first frame.
    /// </summary>
    [Fact]
    public void ArCard_SavedPictures_LoadOntoMaterialsAndTheHead_OrTheDefaults()
    {
        // Pictures of 4 by 2 and 3 by 3, sizes the asserts can recognise; nothing is written for
        // "3_Monkey".
        foreach (var (name, w, h) in new[] { ("2_Duck", 4, 2), ("Head", 3, 3) })
            File.WriteAllBytes(Path.Combine(Host.PersistentDataPath, name + ".png"), new Texture2D(w, h).EncodeToPNG());
        Material duck = new Material(), monkey = new Material();
        var monkeyDefault = new Texture2D(8, 8);
        RawImage head = null;
        Host.Build(() =>
        {
            var a = Add<Animal_GetImage>("Animal_Pictures");
            a.Set_Capture_Texture_Name = new[] { "2_Duck", "3_Monkey" };
            a.Change_material = new[] { duck, monkey };
            // Defaults indexed like the names; index 1 is the monkey's fallback.
            a.Initial_Image = new[] { new Texture2D(8, 8), monkeyDefault };
            var g = Add<Get_HeadPictrue>("Head_Picture");
            g.Set_Capture_Texture_Name = "Head";
            g.Change_HeadImage = head = Add<RawImage>("Head");
        });
        Frames(1);
        Assert.Equal((4, 2), (duck.mainTexture.width, duck.mainTexture.height));
        // No "3_Monkey.png" exists, so the monkey keeps its own default texture object.
        Assert.Same(monkeyDefault, monkey.mainTexture);  // never saved: the default picture
        Assert.Equal((3, 3), (head.texture.width, head.texture.height));
        Assert.Empty(Host.Errors);
    }

    // ---- job 14: magic cards ----

    [Fact]
    public void ArCard_MagicCard_DuckShowsQuacksSwimsInThePond_AndGoesBackToItsCard()
    {
        // Builds the scene and takes the duck from its card into the pond and back.
        var s = Build();
        Frames(1);
        // The duck's card is at the origin.
        See(true, s.Cards[0]); Frames(2);  // the duck drops onto its card with a sparkle
        var duck = GameObject.Find("Duck_Object(Clone)");
        var st = duck.GetComponent<Duck_Status>();
        var anim = st.Duck_Animation.GetComponent<Animator>();
        Assert.Same(s.Cards[0].transform, duck.transform.parent);
        Assert.True(Is(st.Show_Down_Animation, "Duck_Show_Move"));
        Assert.NotNull(s.Cards[0].transform.Find("Sparkle(Clone)"));
        // An animal card raises the simultaneous-target hint to 2.
        Assert.Equal(2, MaxTargets);

        // DuckAt is the screen centre, on world (0, 0), where the duck's collider sits on card 0.
        Click(DuckAt);  // a tap on the duck: quack, motion, the turn/size panel
        // The sound prefab's clone is looked up under the camera.
        var quack = s.Cam.transform.Find("Animal_Sound(Clone)").GetComponent<AudioSource>();
        Assert.True(quack.isPlaying && quack.clip.name == "Quack");
        Assert.True(Is(anim, "Touch") && s.Rot.Rotation_Size_UI.activeSelf);
        Frames(11);
        // Eleven frames later the tapped animation is back to idle and the collider is enabled.
        Assert.True(Is(anim, "Idle") && duck.GetComponent<Collider>().enabled);

        // The scenery card is at the origin too, so the diving point at local (1, 0, 0) is also
        // world (1, 0, 0).
        See(true, s.EnvCard); Frames(1);  // the pond appears; the duck drops in to dive
        Assert.Equal("Pond", Scenery());
        Assert.NotNull(s.EnvCard.transform.Find("Sparkle(Clone)"));
        Assert.False(s.Rot.Rotation_Size_UI.activeSelf);
        Assert.Same(s.EnvCard.transform, duck.transform.parent);
        Assert.True(Near(new Vector3(1, 0, 0), duck.transform.position));
        // Thirty frames later the duck is swimming.
        Frames(30);
        Assert.True(Is(anim, "Swim"));
        // The duck is not at (2, 0, 0), the first swim point.
        Assert.False(Near(new Vector3(2, 0, 0), duck.transform.position));

        See(false, s.EnvCard); Frames(1);  // scenery card gone: back onto its own card
        Assert.Same(s.Cards[0].transform, duck.transform.parent);
        // Back at the card's origin, tagged again for the turn-and-size panel.
        Assert.True(Near(Vector3.zero, duck.transform.localPosition));
        Assert.Equal("Rotation_Size", duck.tag);
        Assert.False(Shown("Duck_Environment_Animation(Clone)"));
        See(false, s.Cards[0]); Frames(1);
        // Losing its own card hides the duck.
        Assert.False(duck.activeSelf);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Turns card 3 into a fish card with a sea holding the fish's movement, kiss and control
    /// points.
    /// </summary>
    [Fact]
    public void ArCard_MagicCard_FishSwimsAndKissesInTheSea_AgainWhenItsCardComesBack()
    {
        var s = Build();
        var m = s.Cam.GetComponent<AR_Show_Control>().Magic_Card_Control_CS;
        // Renamed before the first frame; per the comment, card 3 pairs with the sea.
        s.Cards[3].name = "Card_Fish_ImageTarget";  // card 3 pairs with the sea
        // Replaces the placeholder animal before the first frame.
        var fish = m.Animail_Object[3] = Host.Prefab("Fish_Object");
        fish.AddComponent<BoxCollider>();
        var f = fish.AddComponent<Fish_Status>();
        f.Show_Down_Animation = Anim(fish, "Show_Down");
        f.Fish_Animation = Anim(fish, "Fish_Animation").gameObject;
        (f.Fish_Move_pos, f.Fish_Kiss_Move_pos) = (new GameObject[2], new GameObject[2]);
        (f.Swim_Move_Speed, f.Rotate_line, f.dis, f.ParticleObject) = (0.2f, 1, 0.3f, Host.Prefab("Sparkle"));
        Tappable(fish, f.Fish_Animation, "Blub");
        // Children are added to the prefab held in slot 3, so its clone carries the points the
        // fish looks for by name.
        var sea = m.Animal_Environment_Object[3];
        Child(sea, "Fish_Animation_pos");
        Child(sea, "Fish_Kiss_Object", new Vector3(0, 0, 1));
        Anim(sea, "Fish_Control");
        // Move points at z 1 and 2, kiss points at z 2 and 3.
        for (int i = 0; i < 2; i++)
        {
            Child(sea, "Fish_Move_Pos" + i, new Vector3(0, 0, 1 + i));
            Child(sea, "Fish_Kiss_Move_Pos" + i, new Vector3(0, 0, 2 + i));
        }
        Frames(1);
        See(true, s.Cards[3]); Frames(2);
        // The clone replaces the prefab reference, so later checks read the live fish.
        fish = GameObject.Find("Fish_Object(Clone)");
        var anim = fish.GetComponent<Fish_Status>().Fish_Animation.GetComponent<Animator>();
        See(true, s.EnvCard); Frames(30);  // drops in, both fish swim their paths, then kiss
        Assert.Equal("Sea", Scenery());
        Assert.True(Is(anim, "Kiss"));
        // Card lost for one frame, then seen again: the kiss is expected to play again.
        See(false, s.Cards[3]); Frames(1);
        See(true, s.Cards[3]); Frames(30);  // its card back: the show plays again, kiss and all
        Assert.True(Is(anim, "Kiss"));
        See(false, s.EnvCard); Frames(1);
        // Losing the scenery card returns the fish to card 3.
        Assert.Same(s.Cards[3].transform, fish.transform.parent);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ArCard_MagicCard_SceneryFollowsTheLastAnimal_AndCloseStartsAFreshPairing()
    {
        // Pairs two animals in turn with the scenery card, then closes with the second pair in
        // view.
        var s = Build();
        Frames(1);
        See(true, s.Cards[1]); Frames(1);
        See(true, s.EnvCard); Frames(1);
        Assert.Equal("Pond", Scenery());
        // The placeholder "Show1" clone is shown for animal 1.
        Assert.True(Shown("Show1(Clone)"));
        See(false, s.EnvCard, s.Cards[1]); Frames(2);
        // Losing both cards hides animal 1 and its show.
        Assert.False(Shown("Show1(Clone)") || Shown("Animal1(Clone)"));
        See(true, s.Cards[3]); Frames(1);
        See(true, s.EnvCard); Frames(1);  // another animal: its own scenery
        // Animal 3 gets the sea rather than the pond.
        Assert.Equal("Sea", Scenery());
        Assert.True(Shown("Show3(Clone)"));
        // Cards 3 and the scenery card stay TRACKED, so after clearing, the sea, animal and show
        // come back.
        Click(CloseAt);  // closed with both cards in view: cleared, then paired anew
        Assert.Equal("Sea", Scenery());
        Assert.True(Shown("Animal3(Clone)") && Shown("Show3(Clone)"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ArCard_MagicCard_DogHerdsTheFourSheepHome_ThenGoesBackToItsCard()
    {
        // A fixed random seed, so the sheep's random grass moves and the 200-frame herd are the
        // same each run.
        UnityEngine.Random.InitState(3);
        var s = Build();
        Frames(1);
        See(true, s.Cards[Dog]); Frames(2);
        var dog = GameObject.Find("Dog_Object(Clone)");
        // The dog on its card carries the turn-and-size tag.
        Assert.Equal("Rotation_Size", dog.tag);
        See(true, s.EnvCard); Frames(1);
        Assert.Equal("Farm", Scenery());
        // World positions read after the farm is placed, compared with the sheep and the dog at
        // the end.
        Vector3 home = GameObject.Find("Sheep_Home").transform.position, show = GameObject.Find("Dog_Show_Pos").transform.position;
        Frames(200);  // the dog chases each sheep; touched ones walk home
        // All four sheep are home; the constructor reset this static count to 0.
        Assert.Equal(4, Dog_Environment_Control.In_Home_number);
        for (int i = 0; i < 4; i++) Assert.True(Near(home, GameObject.Find("Sheep" + i).transform.position));
        Assert.True(Near(show, dog.transform.position));
        See(false, s.EnvCard); Frames(2);  // scenery card gone: the dog is back on its card
        Assert.Same(s.Cards[Dog].transform, dog.transform.parent);
        Assert.True(Near(Vector3.zero, dog.transform.localPosition));
        Assert.Equal("Rotation_Size", dog.tag);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ArCard_MagicCard_SheepAndCowPerformAgainOnASecondSceneryVisit()
    {
        var s = Build();
        var m = s.Cam.GetComponent<AR_Show_Control>().Magic_Card_Control_CS;
        (s.Cards[5].name, s.Cards[2].name) = ("Card_Sheep_ImageTarget", "Card_Cow_ImageTarget");
        var sheep = m.Animail_Object[5] = Host.Prefab("Sheep_Object");
        var st = sheep.AddComponent<Sheep_Status>();
        st.Show_Down_Animation = Anim(sheep, "Show_Down");
        // The drop animator gets the component whose event the test fires by hand.
        st.Show_Down_Animation.gameObject.AddComponent<Sheep_Show_Down>();
        st.Sheep_Animation = Anim(sheep, "Sheep_ani").gameObject;
        (st.Sheep_Move_pos, st.Move_Speed, st.Rotate_line, st.dis, st.ParticleObject) = (new GameObject[1], 0.1f, 0.5f, 0.2f, Host.Prefab("Fx"));
        var field = m.Animal_Environment_Object[5] = Host.Prefab("Sheep_Environment_Animation");
        field.AddComponent<Animator>();
        Child(field, "Sheep_Animation_pos", new Vector3(0, 0, -3));
        // World position of the sheep's walk end, compared with the sheep after each visit.
        var end = Child(field, "Main_Sheep_Move_Pos0", new Vector3(0.1364f, 0, 1.5f)).transform.position;
        var next = Child(field, "Sheep_Object (1)").AddComponent<Sheep_Jump_Animation>();
        (next.Sheep_Animation, next.Stop_Dis, next.Is_first) = (Anim(next.gameObject, "Ani").gameObject, 100, true);  // waits behind the leader
        var cow = m.Animail_Object[2] = Host.Prefab("Cow_Object");
        var ct = cow.AddComponent<Cow_Status>();
        (ct.Show_Down_Animation, ct.Cow_Animation) = (Anim(cow, "Show_Down"), Anim(cow, "Cow_ani").gameObject);
        (ct.Move_Speed, ct.Rotate_line, ct.dis, ct.ParticleObject) = (0.1f, 0.5f, 0.2f, st.ParticleObject);
        var pond = m.Animal_Environment_Object[2] = Host.Prefab("Cow_Environment_Animation");
        Child(pond, "Cow_Start_pos");
        Child(pond, "Cow_Drinking_pos", new Vector3(0, 0, 3));
        // Both animals share the tap setup.
        foreach (var a in new[] { sheep, cow })
        {
            a.AddComponent<BoxCollider>();
            // Child 0 is "Show_Down" and child 1 the animal's own animator object in both, so the
            // tap plays "Sheep_ani" or "Cow_ani".
            Tappable(a, a.transform.GetChild(1).gameObject, "Moo");
        }
        Frames(1);
        See(true, s.Cards[5]); Frames(2);
        var go = GameObject.Find("Sheep_Object(Clone)");
        for (int visit = 0; visit < 2; visit++)
        {
            See(true, s.EnvCard); Frames(3);  // the sheep drops onto the field, jumps the fence and walks on
            // The clip's event is called directly.
            go.GetComponentInChildren<Sheep_Show_Down>().Play_Down();  // the drop clip's event
            Frames(60);
            // Within 0.3 units of the walk end on both visits.
            Assert.True(Vector3.Distance(end, go.transform.position) < 0.3f);
            See(false, s.EnvCard); Frames(2);  // back onto its card
            Assert.Same(s.Cards[5].transform, go.transform.parent);
        }
        // Swaps which animal card is seen; the cow gets two scenery visits too.
        See(false, s.Cards[5]); See(true, s.Cards[2]); Frames(2);
        var anim = GameObject.Find("Cow_Object(Clone)").GetComponent<Cow_Status>().Cow_Animation.GetComponent<Animator>();
        for (int visit = 0; visit < 2; visit++)
        {
            See(true, s.EnvCard); Frames(15);  // the cow walks to the drinking point
            // The cow is walking on each visit.
            Assert.True(Is(anim, "Walk"));
            See(false, s.EnvCard); Frames(2);
        }
        Assert.Empty(Host.Errors);
    }
}
