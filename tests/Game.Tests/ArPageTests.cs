using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using talvirel;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using Xunit;

/// <summary>Jobs 15, 16, 19: taps on the AR pages' animals, the hearts and the gyro dial; the DM video; tweens and rotater.</summary>
public class ArPageTests : SceneTest
{
    const float Dt = 0.1f;

    // ---- scene helpers ----

    static void MakeCamera() => Add<Camera>("Main Camera").gameObject.tag = "MainCamera";

    static AudioClip Clip(string name, float seconds = 1f) => AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);

    static AudioSource Sound(string name, float seconds = 1f)
    {
        var s = Add<AudioSource>(name);
        s.clip = Clip(name, seconds);
        return s;
    }

    // A tappable model at (x, y) in front of the camera, with an animator (and legacy clips if asked).
    static GameObject Model(string name, float x, float y, bool clips = false, Transform parent = null)
    {
        var g = new GameObject(name);
        g.AddComponent<BoxCollider>();
        g.AddComponent<Animator>();
        if (clips) g.AddComponent<Animation>();
        g.transform.position = new Vector3(x, y, 10);
        if (parent != null) g.transform.SetParent(parent);
        return g;
    }

    static GameObject Point(string name, float x, float z)
    {
        var p = new GameObject(name);
        p.transform.position = new Vector3(x, 0, z);
        return p;
    }

    static bool Is(GameObject g, string state) => g.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);

    // A finger tapping the object: down one frame, up the next.
    static void Tap(GameObject g, params Rec[] recs)
    {
        Vector2 p = Camera.main.WorldToScreenPoint(g.transform.position);
        Host.Touch(TouchPhase.Began, p);
        Run(1, recs);
        Host.Touch(TouchPhase.Ended, p);
        Run(1, recs);
    }

    static void Run(int frames, params Rec[] recs)
    {
        for (int i = 0; i < frames; i++)
        {
            Host.Frame(Dt);
            foreach (Rec r in recs) r.Look();
        }
    }

    // Notes each named animator state or legacy clip of an object as it starts (in the names' order within a frame).
    sealed class Rec
    {
        readonly GameObject g;
        readonly string[] names;
        readonly HashSet<string> on = new HashSet<string>();
        readonly List<string> seen = new List<string>();

        public Rec(GameObject g, params string[] names)
        {
            this.g = g;
            this.names = names;
            foreach (string n in names) if (Now(n)) on.Add(n);
        }

        bool Now(string n) => Is(g, n) || (g.GetComponent<Animation>()?.IsPlaying(n) ?? false);

        public void Look()
        {
            foreach (string n in names)
            {
                if (!Now(n)) on.Remove(n);
                else if (on.Add(n)) seen.Add(n);
            }
        }

        public override string ToString() => string.Join(" ", seen);
    }

    static void NearAngle(float expected, float actual) =>
        Assert.True(Math.Abs(((actual - expected) % 360 + 540) % 360 - 180) < 0.05f, $"angle {actual}, expected {expected}");

    static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True(Vector3.Distance(expected, actual) < 1e-3f, $"{actual}, expected {expected}");

    // ---- job 15: AR page touches ----

    [Fact]
    public void ArPage_PageTouches_AnimalsPlayTheirAnimationsAndSounds()
    {
        AR_Touch_Animation page = null;
        AR_Touch_P9_Control page9 = null;
        AudioSource touch = null, music = null, help = null;
        GameObject cow = null, rooster = null, duck = null, walker = null, far1 = null, torch = null;
        AudioClip[] cries = { Clip("Moo"), Clip("Crow"), Clip("Quack") };
        Host.Build(() =>
        {
            MakeCamera();
            touch = Sound("Touch_Sound");
            music = Sound("Animal_Music_Control");
            help = Sound("AR_Color_Help", 2f);
            page = Add<AR_Touch_Animation>("P1_Page");
            cow = Model("Cow", -3, 0, parent: page.transform);
            rooster = Model("Rooster", 0, 0, parent: page.transform);
            duck = Model("Duck", 3, 0, parent: page.transform);
            page.Touch_Play_Animation = new[] { cow.GetComponent<Animator>(), rooster.GetComponent<Animator>(), duck.GetComponent<Animator>() };
            page.Touch_Play_Animation_name = new[] { "Cow_Moo", "Rooster_Crow", "Duck_Quack" };
            page.Animal_Music = cries;
            // an animal walking its near waypoints, or the far ones after the rooster crows
            walker = Point("Sheep", 0, 20);
            var move = walker.AddComponent<Animal_Animation_Move>();
            (move.Move_Pos_near, move.Move_Pos_far) = (new GameObject[2], new GameObject[2]);
            (move.Move_Speed_Near, move.Move_Speed_Far, move.Rotate_line, move.dis) = (0.1f, 0.2f, 1, 0.15f);
            Point("Animal_Move_Pos_near0", 0, 20);
            Point("Animal_Move_Pos_near1", 1, 20);
            Point("Animal_Move_Pos_far0", 4, 24);
            far1 = Point("Animal_Move_Pos_far1", -4, 24);
            page9 = Add<AR_Touch_P9_Control>("P9_Page");
            torch = Model("Torch", 0, 2, parent: page9.transform);
            page9.Falm_Control = torch.GetComponent<Animator>();
            page9.gameObject.SetActive(false);
        });
        Frames(2);

        Tap(cow);
        Assert.True(Is(cow, "Cow_Moo") && music.isPlaying && touch.isPlaying);
        Assert.Same(cries[0], music.clip);

        // the rooster crows and the walking animal goes round the far points, then back
        Tap(rooster);
        Assert.True(Is(rooster, "Rooster_Crow") && Animal_Animation_Move.Is_Touch);
        Assert.Same(cries[1], music.clip);
        float closest = float.MaxValue;
        for (int i = 0; i < 200 && Animal_Animation_Move.Is_Touch; i++)
        {
            Host.Frame(Dt);
            closest = Math.Min(closest, Vector3.Distance(walker.transform.position, far1.transform.position));
        }
        Assert.False(Animal_Animation_Move.Is_Touch);
        Assert.True(closest < 0.15f, "closest to the far point: " + closest);

        // the duck: its guidance plays (the cow ignores taps meanwhile), then the cow sleeps
        touch.Stop();
        Tap(duck);
        Assert.True(touch.isPlaying && help.isPlaying);
        Tap(cow);
        Assert.Same(cries[1], music.clip);
        Frames(20);
        Assert.True(Is(cow, "Touch_Sleep"));
        cow.GetComponent<Animator>().Play("Shake_head", 0, 0); // the cow's controller moves on to its head shake
        Frames(12);
        Assert.True(Is(cow, "Breathe"));
        Tap(cow);
        Assert.True(Is(cow, "Cow_Moo"));
        Assert.Same(cries[0], music.clip);

        // page 9: a tap wipes the torch
        page.gameObject.SetActive(false);
        page9.gameObject.SetActive(true);
        touch.Stop();
        Tap(torch);
        Assert.True(Is(torch, "AR_Wipe") && touch.isPlaying);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ArPage_P3_HenTapWalksAndEatsThrice_DuckTapGuidesThenHenWavesAndShakes()
    {
        New_Capture_Camera.Picture_End = false;
        GameObject hen = null, duck = null;
        AudioSource help = null;
        AR_Touch_P3_Animation page = null;
        Host.Build(() =>
        {
            MakeCamera();
            Sound("Touch_Sound");
            Sound("Animal_Music_Control");
            help = Sound("AR_Color_Help", 2f);
            page = Add<AR_Touch_P3_Animation>("P3_Page");
            page.Big_Hen = hen = Model("Big_Hen", -2, 0, true, page.transform);
            page.P3_Duck = duck = Model("P3_Duck", 2, 0, true, page.transform);
            page.Animal_Music = new[] { Clip("Cluck") };
            duck.GetComponent<Animation>().Play("Duck_Move"); // the duck's walk-in clip plays automatically
        });
        Frames(12);
        Assert.True(Is(hen, "Shack_Head") && Is(duck, "Frustrated"));

        var henRec = new Rec(hen, "Walk", "Big_Hen_Move1", "Big_Hen_Move2", "Big_Hen_Move3", "Eat", "Shack_Head");
        Tap(hen, henRec);
        Tap(duck, henRec); // ignored while the hen is busy
        Assert.False(duck.GetComponent<Animation>().isPlaying);
        Run(70, henRec);
        Assert.Equal("Walk Big_Hen_Move1 Eat Walk Big_Hen_Move2 Eat Walk Big_Hen_Move3 Shack_Head", henRec.ToString());

        // the duck walks back, the guidance plays, the hen waves and shakes its head, the duck walks off
        var duckRec = new Rec(duck, "Walk", "Duck_Move_Back", "New State", "Duck_Move", "Frustrated");
        henRec = new Rec(hen, "Waving_wings", "Shack_Head");
        Tap(duck, duckRec, henRec);
        bool guided = false;
        for (int i = 0; i < 70; i++)
        {
            Run(1, duckRec, henRec);
            guided |= help.isPlaying;
        }
        Assert.True(guided);
        Assert.Equal("Walk Duck_Move_Back New State Walk Duck_Move Frustrated", duckRec.ToString());
        Assert.Equal("Waving_wings Shack_Head", henRec.ToString());

        // the page is switched away mid-walk and shown again: the hen waves, shakes its head, takes taps
        Tap(hen);
        Frames(3);
        page.gameObject.SetActive(false);
        henRec = new Rec(hen, "Waving_wings", "Shack_Head", "Walk");
        page.gameObject.SetActive(true);
        Run(12, henRec);
        Tap(hen, henRec);
        Assert.Equal("Waving_wings Shack_Head Walk", henRec.ToString());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ArPage_P5_SheepTapGrazesThrice_DuckTapWalksOverAndAngersSheep()
    {
        P5_AR_Touch_Animation.Is_Touch_P5Duck = false;
        Duck_Move_Animation.Can_Play_idle_move = false;
        GameObject sheep = null, duck = null, lastTalk = null;
        AudioSource music = null, help = null;
        AudioClip baa = Clip("Baa");
        Host.Build(() =>
        {
            MakeCamera();
            Sound("Touch_Sound");
            music = Sound("Animal_Music_Control");
            help = Sound("AR_Color_Help", 2f);
            var page = Add<P5_AR_Touch_Animation>("P5_Page");
            page.Touch_P5Sheep_Object = sheep = Model("Sheep", -3, 0, true, page.transform);
            page.Touch_P5Duck_Object = duck = Model("Duck", 2, 0, parent: page.transform);
            page.Animal_Music = new[] { baa };
            var walk = duck.AddComponent<Duck_Move_Animation>();
            (walk.Sheep_Object, walk.Duck_Move_Speed, walk.Rotate_line, walk.dis) = (sheep, 0.2f, 1, 0.15f);
            walk.Get_Duck_idle_movepos = new[] { Point("Idle0", 2, 10), Point("Idle1", 3, 11) };
            walk.Get_Duck_talk_movepos = new[] { Point("Talk0", 0, 10), lastTalk = Point("Talk1", -1.5f, 10) };
        });
        Frames(3);
        string[] states = { "Walk", "Sheep_Move1", "Sheep_Move2", "Sheep_Move3", "Eat_AR_Touch", "Eat_Idle", "Angry" };
        var sheepRec = new Rec(sheep, states);
        Tap(sheep, sheepRec);
        Assert.Same(baa, music.clip);
        Tap(duck, sheepRec); // ignored while the sheep grazes
        Assert.False(P5_AR_Touch_Animation.Is_Touch_P5Duck);
        Run(70, sheepRec);
        Assert.Equal("Walk Sheep_Move1 Eat_AR_Touch Walk Sheep_Move2 Eat_AR_Touch Walk Sheep_Move3 Eat_Idle", sheepRec.ToString());

        sheepRec = new Rec(sheep, states);
        Tap(duck, sheepRec);
        Assert.True(P5_AR_Touch_Animation.Is_Touch_P5Duck);
        Tap(sheep, sheepRec); // ignored while the duck walks over
        float talkedAt = -1;
        for (int i = 0; i < 80; i++)
        {
            Run(1, sheepRec);
            if (help.isPlaying && talkedAt < 0) talkedAt = Vector3.Distance(duck.transform.position, lastTalk.transform.position);
        }
        Assert.InRange(talkedAt, 0f, 0.15f); // the guidance starts at the last talk point
        Assert.Equal("Angry Eat_Idle", sheepRec.ToString());
        Assert.False(P5_AR_Touch_Animation.Is_Touch_P5Duck || Duck_Move_Animation.Can_Play_idle_move);
        Assert.True(Is(duck, "Walk"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ArPage_HeartsFillDuckBar_DuckFliesWhenFull()
    {
        Duck_Get_Heart_Control.Close_Touch = false;
        New_Capture_Camera.Is_Optimization = false;
        GameObject pig = null, duck = null, bar = null;
        Duck_Get_Heart_Control ctl = null;
        Image fill = null;
        RectTransform icon = null;
        AudioSource touch = null;
        Host.Build(() =>
        {
            MakeCamera();
            touch = Sound("Touch_Sound");
            new GameObject("P12_ImageTarget").transform.position = new Vector3(0, 3, 10);
            var heart = Host.Prefab("Heart");
            heart.tag = "Heart_Object";
            heart.AddComponent<BoxCollider>().size = Vector3.one * 0.5f;
            heart.AddComponent<Heart_Optimization>();
            pig = Model("Pig", -3, 0);
            duck = Model("P12_Duck", 3, 0, true);
            ctl = duck.AddComponent<Duck_Get_Heart_Control>();
            ctl.Heart_Run = fill = Add<Image>("Heart_Run");
            fill.fillAmount = 0.03f;
            ctl.Heart_UI = icon = (RectTransform)new GameObject("Heart_UI", typeof(RectTransform)).transform;
            icon.anchoredPosition = new Vector2(0, 100);
            ctl.Add_Quantity_Run = 0.25f;
            ctl.Heart_Bar = bar = new GameObject("Heart_Bar");
            var page = Add<P12_Touch_Control>("P12_Page");
            (page.Touch_Animal, page.Heart_Object, page.Duck_Collider_Control) = (new[] { pig }, new[] { heart }, duck);
        });
        GameObject[] Hearts() => GameObject.FindGameObjectsWithTag("Heart_Object");
        void Land(GameObject heart) // the heart's flight ends on the duck
        {
            heart.transform.position = duck.transform.position;
            Host.Frame(Dt);
        }
        Frames(1);

        var ys = new List<float>();
        for (int i = 0; i < 3; i++)
        {
            touch.Stop();
            Tap(pig);
            Assert.True(touch.isPlaying);
            Land(Assert.Single(Hearts()));
            Assert.Empty(Hearts());
            ys.Add(icon.anchoredPosition.y);
        }
        // 0.03 + 3 x 0.25 is not full: the first heart leaves the icon, later ones raise it 0.25 x 520
        Assert.Equal(0.78f, fill.fillAmount, 4);
        Assert.Equal(new[] { 100f, 230f, 360f }, ys);
        Assert.True(bar.activeSelf && !Duck_Get_Heart_Control.Close_Touch);

        // two hearts on the way; the first fills the bar: the duck flies and the other heart goes
        Tap(pig);
        Tap(pig);
        Land(Hearts()[0]);
        Frames(2);
        Assert.Equal(1f, fill.fillAmount);
        Assert.Equal(677f, icon.anchoredPosition.y);
        Assert.False(bar.activeSelf);
        Assert.True(Is(duck, "Ready_Fly") && duck.GetComponent<Animation>().IsPlaying("P12_Duck_Move"));
        Assert.Empty(Hearts());
        Tap(pig);
        Assert.Empty(Hearts()); // no hearts while it flies

        // the flight's last animation event sets the bar up again
        typeof(Duck_Get_Heart_Control).GetMethod("initial_Ani", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ctl, null);
        Assert.Equal(0.03f, fill.fillAmount, 4);
        Assert.Equal(100f, icon.anchoredPosition.y);
        Assert.True(bar.activeSelf);
        Tap(pig);
        Assert.Single(Hearts());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ArPage_GyroDial_FollowsGyro_SpinsOnlyAfterLongDrag()
    {
        RectTransform dial = null;
        AudioSource click = null;
        Host.Build(() =>
        {
            MakeCamera();
            var button = new GameObject("DialButton");
            button.AddComponent<BoxCollider>().size = new Vector3(20, 20, 1);
            button.transform.position = new Vector3(0, 0, 10);
            dial = (RectTransform)new GameObject("Dial", typeof(RectTransform)).transform;
            var gyro = dial.gameObject.AddComponent<Gyro_Control>();
            (gyro.TouchObject, gyro.Touch_Sound) = (button, click = Sound("Click"));
            (gyro.Set_Start_gyro_angle, gyro.Set_Run_Rotation) = (10, 0.5f);
        });
        void Step(float? gyro = null, TouchPhase? phase = null, float x = 0, float y = 0)
        {
            if (gyro != null) Host.Gyro(Quaternion.Euler(0, 0, gyro.Value));
            if (phase != null) Host.Touch(phase.Value, new Vector2(x, y));
            Host.Frame(0.25f);
        }
        float Z() => dial.localEulerAngles.z;
        Step();
        Step(gyro: 70);
        NearAngle(60, Z()); // attitude minus the start angle

        // grab top-right (33.69° round the centre), turn to the top (90°): the dial keeps the grab offset, gyro waits
        Step(phase: TouchPhase.Began, x: 812, y: 584);
        Assert.True(click.isPlaying);
        Step(gyro: 100, phase: TouchPhase.Moved, x: 512, y: 684);
        NearAngle(116.31f, Z());

        // released top-left, 600 px away: it spins 20° every 0.5 s (+ a frame) and ignores the gyroscope
        Step(phase: TouchPhase.Ended, x: 212, y: 584);
        Step(gyro: 130);
        for (int i = 0; i < 4; i++) Step();
        NearAngle(156.31f, Z());

        // one step more leaves 253 px (600 x 0.75³), not over 300: the spin ends and the gyroscope leads
        for (int i = 0; i < 4; i++) Step();
        float z = Z();
        Step(gyro: 140);
        NearAngle(z + 10, Z());
        Step(gyro: 130);

        // a short drag (50 px) does not spin; the gyroscope takes over from there without a jump
        z = Z();
        Step(phase: TouchPhase.Began, x: 812, y: 484);
        Step(phase: TouchPhase.Ended, x: 862, y: 484);
        for (int i = 0; i < 4; i++) Step();
        NearAngle(z, Z());
        Step(gyro: 145);
        NearAngle(z + 15, Z());
        Assert.Empty(Host.Errors);
    }

    // ---- job 16: DM video ----

    // A web server on this machine reached as the HTTP proxy (HttpClient.DefaultProxy, put back on Dispose); it
    // answers every GET with answer(request line). With no answer the proxy port is closed: the network is down.
    sealed class LocalWeb : IDisposable
    {
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        readonly IWebProxy oldProxy = HttpClient.DefaultProxy;
        public readonly List<string> Requests = new List<string>();

        public LocalWeb(Func<string, string> answer)
        {
            listener.Start();
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            if (answer == null) listener.Stop();
            else Task.Run(() => Serve(answer));
        }

        async Task Serve(Func<string, string> answer)
        {
            while (true)
            {
                TcpClient c;
                try { c = await listener.AcceptTcpClientAsync(); }
                catch (Exception) { return; } // stopped
                using (c)
                {
                    try
                    {
                        NetworkStream s = c.GetStream();
                        var r = new StreamReader(s, Encoding.ASCII);
                        string line = await r.ReadLineAsync();
                        while (!string.IsNullOrEmpty(await r.ReadLineAsync())) { }
                        lock (Requests) Requests.Add(line);
                        byte[] body = Encoding.UTF8.GetBytes(answer(line));
                        byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: " +
                            body.Length + "\r\nConnection: close\r\n\r\n");
                        await s.WriteAsync(head);
                        await s.WriteAsync(body);
                    }
                    catch (Exception) { } // the client went away
                }
            }
        }

        public void Dispose()
        {
            listener.Stop();
            HttpClient.DefaultProxy = oldProxy;
        }
    }

    sealed class Dm
    {
        public DM_Video_Manager Mgr;
        public TrackableBehaviour Target;
        public MPMP Player;
        public MPMP_ugui_Element Picture;
        public GameObject Show, Prompt;
        public Text PromptText;
    }

    static Dm BuildDm()
    {
        New_Capture_Camera.Show_AR_Color = false;
        Magic_Card_Control.Show_Environment_Card = false;
        Magic_Card_Control.Animail_Card_Card = false;
        DM_Video_Manager.DM_Show = false;
        var d = new Dm();
        Host.Build(() =>
        {
            d.Target = Add<ImageTargetBehaviour>("DM_ImageTarget");
            d.Player = Add<MPMP>("DMVideo");
            var ui = Add<RawImage>("DM_Video_Show");
            ui.gameObject.AddComponent<MPMP_ugui_Host>().mpmpPlayer = d.Player;
            d.Picture = Add<MPMP_ugui_Element>("Picture");
            d.Picture.transform.SetParent(ui.transform);
            d.Show = ui.gameObject;
            d.Show.SetActive(false);
            d.PromptText = Add<Text>("Prompt");
            d.Prompt = d.PromptText.gameObject;
            d.Prompt.SetActive(false);
            var m = d.Mgr = Add<DM_Video_Manager>("DM_Manager");
            (m.DM_ImageTarget, m.DM_Video_Show, m.DMVideo_Control, m.Video_UI) = (d.Target.gameObject, d.Show, d.Player, ui);
            (m.Not_NetWork_LoadVideo_Prompt, m.Not_NetWork_LoadVideo_PromptText) = (d.Prompt, d.PromptText);
            m.DMVideo_Path = "inspector.mp4";
        });
        return d;
    }

    // Frames until done() holds (the web answer is real I/O), at most 10 s.
    static void FramesUntil(Func<bool> done)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (!done() && clock.ElapsedMilliseconds < 10000)
        {
            Host.Frame(Dt);
            Thread.Sleep(5);
        }
        Assert.True(done());
    }

    [Fact]
    public void ArPage_DmVideo_TrackedTargetPlaysFetchedVideo_ClearStopsIt()
    {
        const string Video = "http://video.example/dm.mp4";
        using var web = new LocalWeb(line => line.Contains("youtube_urlmp4.txt") ? Video : "mp4");
        Dm d = BuildDm();
        FramesUntil(() => d.Mgr.DMVideo_Path == Video);
        lock (web.Requests) Assert.Contains(web.Requests, r => r.StartsWith("GET http://files.example/") && r.Contains("youtube_urlmp4.txt"));

        d.Target.CurrentStatus = TrackableBehaviour.Status.TRACKED;
        FramesUntil(() => d.Prompt.activeSelf); // the address is checked first
        Assert.True(d.Prompt.activeSelf && DM_Video_Manager.DM_Show);
        Assert.Equal("影片載入中......", d.PromptText.text);
        Assert.True(d.Show.activeSelf);
        Assert.Same(d.Player, d.Picture.player);
        Assert.Equal(Video, d.Player.loadedPath);
        Frames(2);
        Assert.True(d.Player.IsPlaying());
        Assert.False(d.Prompt.activeSelf);

        d.Mgr.Clear_DMInfo();
        Assert.False(d.Player.IsPlaying() || d.Show.activeSelf || DM_Video_Manager.DM_Show);

        // the network goes down; still tracked, the check fails and says so
        web.Dispose();
        FramesUntil(() => d.Prompt.activeSelf);
        Assert.Equal("網路尚未連線", d.PromptText.text);
        Assert.False(d.Show.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ArPage_DmVideo_NetworkDown_SaysSo_ClearLetsItTryAgain()
    {
        using var web = new LocalWeb(null);
        Dm d = BuildDm();
        Frames(2); // the address cannot be fetched: the Inspector's stays, and is no web address

        // an open colouring page keeps the DM view shut
        New_Capture_Camera.Show_AR_Color = true;
        d.Target.CurrentStatus = TrackableBehaviour.Status.TRACKED;
        Frames(3);
        Assert.False(d.Prompt.activeSelf || DM_Video_Manager.DM_Show);
        New_Capture_Camera.Show_AR_Color = false;
        Frames(3);
        Assert.True(d.Prompt.activeSelf);
        Assert.Equal("網路尚未連線", d.PromptText.text);
        Assert.False(d.Show.activeSelf);
        Assert.Null(d.Player.loadedPath);

        d.Mgr.Clear_DMInfo();
        Assert.False(d.Prompt.activeSelf || DM_Video_Manager.DM_Show);
        Frames(3); // still tracked: it tries again (and waits for the check)
        Assert.True(d.Prompt.activeSelf && DM_Video_Manager.DM_Show);
        Assert.Empty(Host.Errors);
    }

    // ---- job 19: tweens and rotater ----

    [Fact]
    public void ArPage_TweensAndRotater_MoveRotateAndScaleAsSetUp()
    {
        Transform a = null, b = null, t = null, rx = null, ry = null;
        Host.Build(() =>
        {
            var basics = Add<Basics>("Basics");
            basics.cubeA = a = new GameObject("CubeA").transform;
            basics.cubeB = b = new GameObject("CubeB").transform;
            a.position = new Vector3(1, 0, 0);
            b.position = new Vector3(0, 1, 0);
            Add<Sequences>("Sequences").target = t = new GameObject("Target").transform;
            Transform Spin(Rotater.Axis axis)
            {
                var r = Add<Rotater>("Rot" + axis);
                (r.axisMode, r.speed) = (axis, 40);
                return r.transform;
            }
            rx = Spin(Rotater.Axis.X);
            ry = Spin(Rotater.Axis.Y);
        });
        Host.Frame(0.25f); // Start makes the tweens; they run from the next frame
        Frames(4, 0.25f); // 1 s
        Near(new Vector3(-1, 2, 0), a.position);
        Near(new Vector3(-2, 3, 0), b.position);
        Near(new Vector3(3, 2, 0), t.position); // x: +4 over the whole 2 s (out-quad), y: to 2 in 1 s
        Assert.True(Quaternion.Angle(Quaternion.Euler(0, 135, 0), t.rotation) < 0.1f);
        Assert.Equal(1f, t.localScale.y, 3);

        Frames(4, 0.25f); // 2 s: the cubes are back (yoyo), the sequence's first pass is done
        Near(new Vector3(1, 0, 0), a.position);
        Near(new Vector3(0, 1, 0), b.position);
        Near(new Vector3(4, 2, 0), t.position);
        Assert.Equal(0.2f, t.localScale.y, 3);

        Frames(24, 0.25f); // 8 s: four yoyo passes end where the sequence began
        Near(Vector3.zero, t.position);
        Assert.Equal(1f, t.localScale.y, 3);
        Assert.True(Quaternion.Angle(Quaternion.identity, t.rotation) < 0.1f);

        // 40°/s for 8.25 s: about -x (Vector3.left) and about y
        Assert.True(Quaternion.Angle(Quaternion.Euler(30, 0, 0), rx.rotation) < 0.1f);
        Assert.True(Quaternion.Angle(Quaternion.Euler(0, 330, 0), ry.rotation) < 0.1f);
        Assert.Empty(Host.Errors);
    }
}
