/*
 * Tests the duck maze and its guide, built from plain objects and played with mouse events. The
 * camera makes one screen pixel one world unit, so touch points and object positions share
 * coordinates. BuildDuck lays out tagged box colliders for the duck, a wall, a waterwheel, the
 * finish and a fish. It wires DuckContorl with its sprite, effect prefabs, sounds, five head icons
 * and result buttons, and can add Buttoncontorl for music and close. The maze tests cover the duck
 * following the finger, winning, a wall stun, losing heads to the waterwheel and a biting fish,
 * losing all five heads, and retrying. BuildGuide wires GuideEnd, GuideGUI, blood and Playgame,
 * whose animation events the guide tests call by hand.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 3 and 4: the duck maze and its guide.</summary>
public class DuckGameTests : SceneTest
{
    // Camera at (512,384) with orthographic size 384: one world unit per pixel, so screen points are world points.
    static readonly Vector3 Home = new Vector3(200, 200, 0), Wall = new Vector3(400, 200, 0), Spawn = new Vector3(200, 500, 0),
        Wheel = new Vector3(700, 200, 0), FishAt = new Vector3(400, 500, 0), PassAt = new Vector3(900, 600, 0),
        AgainBtn = new Vector3(480, 380, 0), MusicBtn = new Vector3(980, 720, 0), CloseBtn = new Vector3(40, 720, 0);

    /// <summary>
    /// Holds references to the built objects, since they are made inside the build callback and the
    /// tests read them afterwards.
    /// </summary>
    sealed class Duck
    {
        public GameObject root, duck;
        public DuckContorl dc;
        public Startplay sp;
        public Fishcontorl fish;
        public Animation fishAnim;
        public AudioSource[] music;
        public GUITexture pass, bad, again, musicBtn;
        public GUITexture[] heads;
        public Texture alive, lost, musicOff;
        /// <summary>
        /// Seven sources: the five music tracks, the touch sound and a splash. The music button
        /// mutes and unmutes all of them.
        /// </summary>
        public AudioSource[] all;
    }

    /// <summary>
    /// Positions are compared with a 0.01 tolerance rather than exact equality.
    /// </summary>
    static bool Near(Vector3 a, Vector3 b) => (a - b).magnitude < 0.01f;

    static AudioSource Sound(string name, Transform parent)
    {
        var a = Add<AudioSource>(name);
        a.transform.parent = parent;
        // 88200 samples at 44100 Hz gives a 2 s clip, so a result sound is still playing when
        // checked.
        a.clip = AudioClip.Create(name, 88200, 1, 44100, false);
        return a;
    }

    static GUITexture Gui(string name, Transform parent, Vector3 at, bool on = true)
    {
        var g = Add<GUITexture>(name);
        g.transform.parent = parent;
        g.transform.localScale = Vector3.zero;
        // A 60x60 inset centred on `at`. With zero scale, the inset alone places the button.
        g.pixelInset = new Rect(at.x - 30, at.y - 30, 60, 60);
        g.enabled = on;
        return g;
    }

    /// <summary>
    /// The object's name and tag are the same string, so the tag is what the game's collision code
    /// sees.
    /// </summary>
    static GameObject Box(string tag, Transform parent, Vector3 at, float size = 30)
    {
        var g = new GameObject(tag) { tag = tag };
        g.transform.parent = parent;
        g.transform.position = at;
        g.AddComponent<BoxCollider>().size = new Vector3(size, size, size);
        return g;
    }

    // The duck game as AR_Button_Control's Instantiate names it, with its effects as prefabs.
    static Duck BuildDuck(bool buttons)
    {
        // Static flags are reset because they would otherwise carry from one test, or one
        // Host.Reset, into the next build.
        Fishcontorl1.fishtouchduck1 = false;
        Buttoncontorl.touchmusiccon = false;
        var d = new Duck();
        var die = Host.Prefab("DuckDie");
        // Both effects are set to 0.5, and the tests wait eight frames after a stun or a loss
        // before moving on.
        die.AddComponent<DieContorl>().dietime = 0.5f;
        var giddy = Host.Prefab("DuckGiddy");
        giddy.AddComponent<GiddyContorl>().giddytime = 0.5f;
        Host.Build(() =>
        {
            var cam = Add<Camera>("Main Camera");
            cam.tag = "MainCamera";
            cam.orthographicSize = 384;
            // At z = -100, with an orthographic size of 384, the view covers 768 units of height
            // around y = 384, while every object stays at z = 0 in front of the camera.
            cam.transform.position = new Vector3(512, 384, -100);
            d.root = new GameObject("DuckCurrenthastilystick_Guide(Clone)");
            Transform r = d.root.transform;
            d.duck = Box("duck", r, Home, 40);
            var sprite = d.duck.AddComponent<SpriteRenderer>();
            d.dc = d.duck.AddComponent<DuckContorl>();
            Box("wall1", r, Wall);
            Box("waterwheel", r, Wheel);
            Box("pass", r, PassAt);
            var fishObj = Box("Fish", r, FishAt);
            d.fish = fishObj.AddComponent<Fishcontorl>();
            d.fishAnim = fishObj.AddComponent<Animation>();
            d.fishAnim.defaultClip = "FishSwim";
            d.sp = Add<Startplay>("Startplay");
            d.sp.transform.parent = r;
            d.sp.allanimation = new[] { d.fishAnim };
            d.music = Enumerable.Range(0, 5).Select(i => Sound("Music" + i, r)).ToArray();
            // music[0] is the looping background. Elsewhere index 1 is the waterwheel loss, 2 the
            // win, 3 the wall stun and 4 the lose sound.
            d.music[0].loop = true;
            var touch = Sound("Touch", r);
            d.alive = new Texture2D(1, 1) { name = "alive" };
            d.lost = new Texture2D(1, 1) { name = "lost" };
            // Heads are lost from the last one down: the first loss greys head 4, the next head 3.
            d.heads = Enumerable.Range(0, 5).Select(i => Gui("Head" + i, r, new Vector3(20 + 70 * i, 600, 0))).ToArray();
            foreach (var h in d.heads) h.texture = d.alive;
            d.pass = Gui("PassGUI", r, new Vector3(512, 500, 0), false);
            d.bad = Gui("BadGUI", r, new Vector3(512, 500, 0), false);
            d.again = Gui("AgainGUI", r, AgainBtn, false);
            var spawn = new GameObject("Spawn0");
            spawn.transform.position = Spawn;
            var look = new GameObject("LookTarget");
            var dc = d.dc;
            // The tests drive the duck with mouse events while this flag is on.
            dc.Is_PC = true;
            dc.ducksprite = sprite;
            dc.duckdie = die;
            dc.duckgiddy = giddy;
            dc.passGUI = d.pass;
            dc.badGUI = d.bad;
            dc.againGUI = d.again;
            dc.Allmusic = d.music;
            dc.bloodguicontorl = new BloodGUIContorl();
            dc.duckhead = d.heads;
            dc.duckheadtexture = new[] { d.alive, d.lost };
            dc.LookTarget = look.transform;
            dc.MoveObj = d.duck;
            // All four entries are the same object, so whichever index the game picks, a stun
            // lands on Spawn.
            dc.spawnpoint = new[] { spawn, spawn, spawn, spawn };
            dc.Touch_Sound = touch;
            d.all = d.music.Concat(new[] { touch, Sound("Splash", r) }).ToArray();  // an odd count of sources
            // Only the first maze test needs the music and close buttons.
            if (buttons)
            {
                var bc = Add<Buttoncontorl>("Buttons");
                bc.transform.parent = r;
                d.musicOff = new Texture2D(1, 1) { name = "music off" };
                d.musicBtn = Gui("MusicGUI", r, MusicBtn);
                d.musicBtn.texture = new Texture2D(1, 1) { name = "music on" };
                bc.musicbuttonGUI = d.musicBtn;
                // Index 0 is the music-on texture and index 1 the off texture, shown while
                // everything is muted.
                bc.musicnooff = new[] { d.musicBtn.texture, d.musicOff };
                bc.musiccontorl = d.all;
                bc.closeGUI = Gui("CloseGUI", r, CloseBtn);
            }
        });
        Frames(1);
        return d;
    }

    // A tap on one point, a move to another, a release there: a frame each.
    static void Drag(Vector3 from, Vector3 to)
    {
        Host.MouseDown(from);
        Host.Frame(0.1f);
        Host.MouseMove(to);
        Host.Frame(0.1f);
        Host.MouseUp(to);
        Host.Frame(0.1f);
    }

    [Fact]
    public void DuckGame_Maze_DragToPassShowsWin_MusicButtonMutesAll_CloseDestroysGame()
    {
        var d = BuildDuck(true);
        // The fish's start event. Until it fires the duck ignores drags, as the wall test shows.
        d.sp.startplay();   // engine event
        Host.MouseDown(Home);
        Host.Frame(0.1f);
        Host.MouseMove(new Vector3(350, 320, 0));
        Host.Frame(0.1f);
        Assert.True(Near(new Vector3(350, 320, 0), d.duck.transform.position));   // it follows the finger
        Host.MouseMove(PassAt);
        Frames(2);

        Assert.True(d.pass.enabled);
        Assert.True(d.again.enabled);
        Assert.False(d.bad.enabled);
        Assert.True(d.music[2].isPlaying);   // win sound
        // Winning puts the duck back home, hides its sprite and stops the fish.
        Assert.True(Near(Home, d.duck.transform.position));
        Assert.False(d.dc.ducksprite.enabled);
        Assert.False(d.fishAnim.isPlaying);

        Click(MusicBtn);
        // One click mutes all seven sources and shows the off texture; a second click unmutes
        // them.
        Assert.All(d.all, a => Assert.True(a.mute));
        Assert.Same(d.musicOff, d.musicBtn.texture);
        Click(MusicBtn);
        Assert.All(d.all, a => Assert.False(a.mute));

        Click(CloseBtn);
        // The close button destroys the whole game root.
        Assert.True(d.root == null);
        Assert.Null(GameObject.Find("Duck"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void DuckGame_WallStunsWithoutLosingALife_WaterwheelAndBitingFishCostOne()
    {
        var d = BuildDuck(false);
        Drag(Home, Wall);   // before startplay the duck does not move
        Assert.True(Near(Home, d.duck.transform.position));
        d.sp.startplay();

        // Wall: stunned at its spawn point, no head lost; the stun ends with the giddy effect.
        Host.MouseDown(Home);
        Host.Frame(0.1f);
        Host.MouseMove(Wall);
        Host.Frame(0.1f);
        // Touching the wall moves the duck to Spawn while the finger is still down, without
        // waiting for the release.
        Assert.True(Near(Spawn, d.duck.transform.position));
        Assert.True(DuckContorl.dieisRight);
        Assert.False(d.dc.ducksprite.enabled);
        Assert.True(d.music[3].isPlaying);
        Assert.NotNull(GameObject.Find("DuckGiddy(Clone)"));
        Assert.All(d.heads, h => Assert.Same(d.alive, h.texture));
        Host.MouseUp(Wall);
        // After the release, eight frames outlast the 0.5 giddy time, ending the stun and removing
        // the effect.
        Frames(8);
        Assert.False(DuckContorl.dieisRight);
        Assert.True(d.dc.ducksprite.enabled);
        Assert.Null(GameObject.Find("DuckGiddy(Clone)"));

        // A fish with its mouth shut is harmless.
        Drag(Spawn, FishAt);
        Assert.True(Near(FishAt, d.duck.transform.position));
        Assert.All(d.heads, h => Assert.Same(d.alive, h.texture));

        // Waterwheel: a life (head 4) and back home.
        Drag(FishAt, Wheel);
        Assert.True(Near(Home, d.duck.transform.position));
        Assert.Same(d.lost, d.heads[4].texture);
        Assert.Same(d.alive, d.heads[3].texture);
        Assert.True(d.music[1].isPlaying);
        Frames(8);

        // A biting fish (animation event dieopen): another life.
        d.fish.dieopen();
        Drag(Home, FishAt);
        Assert.True(Near(Home, d.duck.transform.position));
        Assert.Same(d.lost, d.heads[3].texture);
        Assert.Same(d.alive, d.heads[2].texture);
        Assert.False(d.bad.enabled);

        // The fish swims onto the duck while it is still dead: no further life.
        d.fish.transform.position = Home;
        Frames(2);
        Assert.True(DuckContorl.dieisRight);
        Assert.Same(d.alive, d.heads[2].texture);
        Assert.Single(Object.FindObjectsOfType(typeof(DieContorl)));
        Assert.Empty(Host.Errors);

        // The scene is left mid-death and loaded again: the duck moves.
        Host.Reset();
        d = BuildDuck(false);
        d.sp.startplay();
        Drag(Home, new Vector3(300, 350, 0));
        Assert.True(Near(new Vector3(300, 350, 0), d.duck.transform.position));
    }

    [Fact]
    public void DuckGame_FiveLivesLostShowsLose_RetryRestoresLivesAndMusic()
    {
        var d = BuildDuck(false);
        d.sp.startplay();
        // Five waterwheel hits, each followed by eight frames of rest, take all five heads. The
        // lose screen must appear only after the fifth.
        for (int i = 0; i < 5; i++)
        {
            Assert.False(d.bad.enabled);
            Drag(Home, Wheel);
            Frames(8);
        }
        Assert.True(d.bad.enabled);
        Assert.True(d.again.enabled);
        Assert.False(d.pass.enabled);
        Assert.All(d.heads, h => Assert.Same(d.lost, h.texture));
        Assert.True(d.music[4].isPlaying);   // lose sound
        Assert.True(d.music[0].mute);
        Assert.False(d.fishAnim.isPlaying);
        // On the lose screen a drag onto the wall must leave the duck at home.
        Drag(Home, Wall);   // no play on the lose screen
        Assert.True(Near(Home, d.duck.transform.position));

        // Again hides both result buttons, unmutes the background, restores every head and
        // restarts the fish.
        Click(AgainBtn);
        Assert.False(d.bad.enabled);
        Assert.False(d.again.enabled);
        Assert.False(d.music[0].mute);
        Assert.All(d.heads, h => Assert.Same(d.alive, h.texture));
        Assert.True(d.fishAnim.isPlaying);
        Drag(Home, Wheel);   // five lives again: the first loss greys head 4 only
        Assert.Same(d.lost, d.heads[4].texture);
        Assert.Same(d.alive, d.heads[3].texture);
        Assert.False(d.bad.enabled);
        Assert.Empty(Host.Errors);
    }

    // ---- Job 4: the guide ----

    sealed class Guide
    {
        public GameObject root, dieobj, hideobj, fishobj, stopobj;
        public GuideEnd ge;
        public GuideGUI gg;
        public blood bar;
        public Playgame play;
        public GUITexture teaching, head, title;
        public Texture deadHead, barTex;
        public Animation[] startani;
        public SpriteRenderer line, hand, mask;
    }

    /// <summary>
    /// TeachBtn is the prompt the player taps first. SkipBtn ends the guide, but only after that
    /// tap.
    /// </summary>
    static readonly Vector3 TeachBtn = new Vector3(512, 300, 0), SkipBtn = new Vector3(900, 100, 0);

    static Guide BuildGuide()
    {
        // A static flag, reset so an earlier guide test cannot leave it set.
        GuideGUI.opendie = false;
        var g = new Guide();
        Host.Build(() =>
        {
            g.root = new GameObject("DuckCurrenthastilystick_Guide(Clone)");
            Transform r = g.root.transform;
            // Every guide object is parented to the root, so destroying the root removes them all.
            // `active` lets some start hidden.
            GameObject Obj(string name, bool active = true)
            {
                var o = new GameObject(name);
                o.transform.parent = r;
                o.SetActive(active);
                return o;
            }
            // GuidePart holds GuideGUI and is destroyed by senddie. GamePart stays hidden until
            // then.
            g.dieobj = Obj("GuidePart");
            g.hideobj = Obj("GamePart");
            g.fishobj = Obj("GuideFish", false);
            g.stopobj = Obj("Stop", false);
            var guide = Obj("Guide");
            g.ge = guide.AddComponent<GuideEnd>();
            guide.AddComponent<Animation>().defaultClip = "Guide";
            g.gg = g.dieobj.AddComponent<GuideGUI>();
            g.teaching = Gui("Teaching", r, TeachBtn);
            g.head = Gui("Head", r, new Vector3(60, 700, 0));
            g.title = Gui("TitleMask", r, new Vector3(512, 700, 0));
            g.startani = new[] { Obj("Start0").AddComponent<Animation>(), Obj("Start1").AddComponent<Animation>() };
            g.mask = Obj("Mask").AddComponent<SpriteRenderer>();
            g.line = Obj("Line").AddComponent<SpriteRenderer>();
            g.hand = Obj("Hand").AddComponent<SpriteRenderer>();
            g.line.enabled = g.hand.enabled = false;
            g.deadHead = new Texture2D(1, 1) { name = "dead head" };
            var ge = g.ge;
            ge.Is_PC = true;
            ge.teachingGUI = g.teaching;
            ge.Guidefish = Obj("FishAni").AddComponent<Animation>();
            ge.dieobj = g.dieobj;
            ge.hideobj = g.hideobj;
            ge.skipGUI = Gui("Skip", r, SkipBtn);
            ge.fishobj = g.fishobj;
            ge.duckhead = g.head;
            ge.duckheadtexture = g.deadHead;
            ge.GUIAni = Obj("GUIAni").AddComponent<Animation>();
            ge.diesound = Sound("DieSound", r);
            ge.startani = g.startani.Select(a => a.gameObject).ToArray();
            ge.stopobj = g.stopobj;
            ge.closeGUI = Gui("Close", r, CloseBtn);
            ge.guidemask = g.mask;
            ge.titlemask = g.title;
            ge.Touch_Sound = Sound("Touch", r);
            g.bar = Obj("Blood").AddComponent<blood>();
            g.barTex = g.bar.bloodbartexture = new Texture2D(234, 46) { name = "bar" };
            g.bar.bloodbarlighttexture = new Texture2D(222, 8) { name = "light" };
            // These coordinates assume a 1024x768 screen. At 2048x1536 they double, so the 234x46
            // bar at (100, 50) draws at (200, 100) with size 468x92, and the "5/5" text drawn at
            // (tx, ty) = (120, 50) lands at (240, 100).
            g.bar.x = 100; g.bar.y = 50; g.bar.lx = 106; g.bar.ly = 70; g.bar.tx = 120; g.bar.ty = 50;
            g.play = Obj("Play").AddComponent<Playgame>();
            // touchplay hides these two and shows the line and hand sprites.
            g.play.hideGUI = new[] { g.head, g.title };
            g.play.line = g.line;
            g.play.handduck = g.hand;
            g.play.goani = Obj("Go").AddComponent<Animation>();
        });
        Frames(1);
        return g;
    }

    [Fact]
    public void DuckGuide_TapStartsIntro_DuckdieAndSenddieSwitchToGame_BloodDraws_TouchplayPlaysDuckMove()
    {
        // Twice 1024x768 in each direction, so every bar coordinate and size is expected doubled.
        Screen.SetResolution(2048, 1536, true);   // the bar scales from 1024x768
        var g = BuildGuide();
        Assert.False(g.hideobj.activeSelf);

        // Tapping the prompt hides it and starts the guide animation, the fish, both start
        // animations and the touch sound.
        Click(TeachBtn);
        Assert.False(g.teaching.enabled);
        Assert.True(g.ge.GetComponent<Animation>().isPlaying);
        Assert.True(g.ge.Guidefish.isPlaying);
        Assert.All(g.startani, a => Assert.True(a.isPlaying));
        Assert.True(g.ge.Touch_Sound.isPlaying);

        // duckdie hides the start animations, shows the dead-head texture, reveals the fish and
        // stop objects and plays the die effects.
        g.ge.duckdie();   // animation event
        Assert.All(g.startani, a => Assert.False(a.gameObject.activeSelf));
        Assert.Same(g.deadHead, g.head.texture);
        Assert.True(g.fishobj.activeSelf && g.stopobj.activeSelf);
        Assert.True(g.ge.GUIAni.isPlaying && g.ge.diesound.isPlaying);
        Assert.False(g.mask.enabled);

        g.bar.open = true;   // set by the guide's animation
        Frames(1);
        // Exactly one draw call of the bar texture must have been recorded.
        var bar = GUI.Drawn.Single(c => c.texture == g.barTex);
        Assert.Equal(new Rect(200, 100, 468, 92), bar.rect);
        Assert.Contains(GUI.Drawn, c => c.text == "5/5" && c.rect.x == 240 && c.rect.y == 100);

        // senddie destroys the guide part and shows the game part.
        g.gg.senddie();   // animation event
        Frames(1);
        Assert.True(g.dieobj == null);
        Assert.True(g.hideobj.activeSelf);

        g.play.touchplay();   // UI handler
        Assert.False(g.head.enabled || g.title.enabled);
        Assert.True(g.line.enabled && g.hand.enabled);
        Assert.True(g.play.goani.IsPlaying("DuckMove"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void DuckGuide_SkipAndCloseAnswerOnlyAfterThePromptIsTapped()
    {
        var g = BuildGuide();
        // Before the prompt is tapped, skip and close must do nothing.
        Click(SkipBtn);
        Click(CloseBtn);
        Assert.True(g.dieobj != null);
        Assert.False(g.hideobj.activeSelf);
        Assert.True(g.root != null);

        Click(TeachBtn);
        Click(SkipBtn);
        Assert.True(g.dieobj == null);
        Assert.True(g.hideobj.activeSelf);
        Click(CloseBtn);
        Assert.True(g.root == null);
        Assert.Empty(Host.Errors);
    }
}
