/*
 * Drives the picture-book reading scene through xUnit tests. BuildBook wires narration, subtitles,
 * recordings, page objects and the page counter into one scene inside Host.Build, and its optional
 * callback adds page characters or changes pages before the build ends. Record writes a silent WAV
 * file and its length into the persistent folder, so it must run before BuildBook for the scene to
 * find that page's recording. Each test then steps time with Frames at Dt seconds a frame and
 * checks page, clip, subtitle and character state. Every test ends by requiring Host.Errors to be
 * empty.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 10-11: reading the picture book (narration, pages, recordings, subtitles) and its page characters.</summary>
public class StoryTests : SceneTest
{
    /// <summary>
    /// Seconds per stepped frame; the timing comments below count in quarter seconds, so 4 frames
    /// make 1 s.
    /// </summary>
    const float Dt = 0.25f;
    /// <summary>
    /// Page indexes run 0 to 10, while counter text and test comments number pages from 1, so index
    /// 1 is "page 2".
    /// </summary>
    const int Pages = 11;
    /// <summary>
    /// The colour the recording button gets when its page has no recording; Color32 100 becomes
    /// about 0.39 per channel.
    /// </summary>
    static readonly Color Grey = new Color32(100, 100, 100, 100);

    /// <summary>
    /// xUnit builds a new instance for each test, so each test starts with this folder emptied.
    /// </summary>
    public StoryTests()
    {
        // An empty persistent folder of this run: recordings exist only where a test writes them.
        string dir = Path.Combine(Path.GetTempPath(), "story-tests-" + Environment.ProcessId);
        // The folder name depends only on the process id, so earlier tests in the same process
        // leave files here; deleting it first keeps recordings from one test out of the next.
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
        Host.PersistentDataPath = Directory.CreateDirectory(dir).FullName;
    }

    /// <summary>
    /// Handles to the parts of one built scene that the tests drive or assert on.
    /// </summary>
    sealed class Book
    {
        public Fun_System Sys; public Fun_Play_Audio Audio; public Fun_Start_Anim Intro; public AudioSource Voice;
        public Text Story, Counter, Subtitle; public Image WavBtn; public GameObject Cover, CoverUI, End;
    }

    // The reading scene with 11 pages in two languages: narration "L{lang}P{page}" of 2 s, subtitle lines
    // "p{page} l{lang} a" at 0 s and "...b" at 1 s, recordings Rec{page}.wav from the persistent folder.
    static Book BuildBook(Action<Fun_System> extra = null, int language = 0)
    {
        // Filled inside the Host.Build callback and returned after Build completes.
        var b = new Book();
        Host.Build(() =>
        {
            var sys = b.Sys = Add<Fun_System>("Book");
            var audio = b.Audio = Add<Fun_Play_Audio>("Narration");
            var set = Add<Fun_Set_Audio>("Clips");
            var wav = Add<Fun_Load_Wav>("Recordings");
            var sub = Add<subtitle_CS>("Subtitles");
            // All_Length of 2 matches the 2 s narration clips created below.
            sys.All_Page = Pages; sys.All_Length = 2; sys.Language_Num = language;
            sys.Start_BG = b.Cover = new GameObject("Cover");
            sys.Start_Anim = b.Cover.AddComponent<Animator>();
            b.CoverUI = new GameObject("CoverUI");
            sys.StartAll_UI_Anim = b.CoverUI.AddComponent<Animator>();
            sys.Fun_Play_Audio_CS = audio;
            // Only page 0 starts active; each page gets its own object unless the extra callback
            // makes pages share one.
            sys.Page_Obj = new GameObject[Pages];
            sys.Page_Story = new string[Pages];
            sub.subtitle_JSs = new subtitle_JS[Pages];
            // One clip array per language; Language_Num picks which array the narration comes
            // from.
            set.Original = new[] { new Original_Clip { Audio_Clip = new AudioClip[Pages] }, new Original_Clip { Audio_Clip = new AudioClip[Pages] } };
            for (int p = 0; p < Pages; p++)
            {
                sys.Page_Obj[p] = new GameObject("Page" + p);
                sys.Page_Obj[p].SetActive(p == 0);
                // The source holds a backslash and an n, not a newline; the tests expect "Story
                // 1\nmore" with a real newline, so the story text is shown with the escape turned
                // into a line break.
                sys.Page_Story[p] = "Story " + p + "\\nmore";
                // Each page's subtitle component holds one timed line set per language.
                var lines = sub.subtitle_JSs[p] = Add<subtitle_JS>("Lines" + p);
                lines.languagetexttime = new Languagetexttime[2];
                for (int l = 0; l < 2; l++)
                {
                    // 88200 samples, mono, at 44100 Hz make a 2 s clip, named so tests can read
                    // the language and page from Voice.clip.name, for example "L1P0".
                    set.Original[l].Audio_Clip[p] = AudioClip.Create("L" + l + "P" + p, 88200, 1, 44100, false);
                    // Line "a" is due at 0 s and line "b" at 1 s, so at 0.25 s the subtitle shows
                    // "a" and at 1.5 s it shows "b".
                    lines.languagetexttime[l] = new Languagetexttime
                    {
                        settime = new[] { 0f, 1f },
                        subtittle_Text = new[] { $"p{p} l{l} a", $"p{p} l{l} b" },
                    };
                }
            }
            sys.Next_Btn = new GameObject("Next"); sys.Up_Btn = new GameObject("Up");
            // The previous-page button starts hidden on page 0, and the second test checks it
            // stays hidden after Up_Page there.
            sys.Up_Btn.SetActive(false);
            sys.this_Page_Text = b.Counter = Add<Text>("Counter");
            // The counter is joined from these parts per language: with language 1 and index 1 it
            // reads "Seite " + "2" + " von " + "11" + "", that is "Seite 2 von 11".
            sys.Page_Text_1 = new[] { "Page ", "Seite " }; sys.Page_Text_2 = new[] { " of ", " von " }; sys.Page_Text_3 = new[] { "", "" };
            sys.story_Text = b.Story = Add<Text>("StoryText");
            // The ending object, shown only after Next_Page is called on the last page.
            sys.Atlast_Page_Object = new[] { b.End = new GameObject("TheEnd") };
            b.End.SetActive(false);

            audio.Play_AudioSource = b.Voice = audio.gameObject.AddComponent<AudioSource>();
            audio.Fun_Load_Wav_CS = wav; audio.subtitle_CS_CS = sub; audio.Fun_Set_Audio_JS = set; audio.Fun_System_CS = sys;
            audio.Original_Btn_Anim = Add<Animator>("OriginalBtn");
            audio.Wav_Btn_Anim = Add<Animator>("WavBtn");
            // "Rec" matches the file name Record writes, so page index p looks for Rec{p}.wav.
            wav.Fun_System_CS = sys; wav.Wav_Name = "Rec";
            wav.Rector_Time = new float[Pages]; wav.Rector_Wav = new AudioClip[Pages];
            // The recording button image lives on the same object as its animator; its colour is
            // what the tests read as lit or grey.
            wav.Wav_Btn = b.WavBtn = audio.Wav_Btn_Anim.gameObject.AddComponent<Image>();
            sub.Fun_Play_Audio_CS = audio; sub.Fun_System_CS = sys;
            sub.subtitle_Text = b.Subtitle = Add<Text>("Subtitle");
            b.Intro = Add<Fun_Start_Anim>("Intro");
            // Hiding the cover and cover UI and starting narration on the intro's closing event
            // relies on these links.
            b.Intro.Start_BG = b.Cover; b.Intro.StartAll_UI = b.CoverUI; b.Intro.Fun_Play_Audio_CS = audio;
            // Runs last inside the build, so a callback can replace page objects or attach
            // characters after the defaults are set.
            extra?.Invoke(sys);
        });
        return b;
    }

    // A recording of the page as the recorder leaves it: 16-bit PCM mono WAV plus its spoken length.
    static void Record(int page, float seconds)
    {
        // Sample count at 8000 Hz: 1 s gives 8000 samples, which is 16000 bytes of 16-bit data.
        int n = (int)(8000 * seconds);
        using (var w = new BinaryWriter(File.Create(Path.Combine(Host.PersistentDataPath, "Rec" + page + ".wav"))))
        {
            // The RIFF size is 36 header bytes plus the data, so 1 s gives 36 + 16000 = 16036; the
            // fmt chunk is 16 bytes long.
            w.Write("RIFF"u8); w.Write(36 + 2 * n); w.Write("WAVEfmt "u8); w.Write(16);
            // PCM format 1, one channel, 8000 Hz, 16000 bytes a second, 2-byte blocks and 16 bits
            // a sample.
            w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(16000); w.Write((short)2); w.Write((short)16);
            // The data bytes are all zero, so the recording is silence of the given length.
            w.Write("data"u8); w.Write(2 * n); w.Write(new byte[2 * n]);
        }
        // The length is stored apart from the file under "RecTime_" plus the page index.
        PlayerPrefs.SetFloat("RecTime_" + page, seconds);
    }

    /// <summary>
    /// A bare marker transform at (x, 0, z), used as a start, target or waypoint.
    /// </summary>
    static Transform Spot(string name, float x, float z = 0)
    {
        var t = new GameObject(name).transform; t.position = new Vector3(x, 0, z); return t;
    }

    /// <summary>
    /// Checks only the current state of animator layer 0, by state name.
    /// </summary>
    static bool Is(Animator a, string state) => a.GetCurrentAnimatorStateInfo(0).IsName(state);

    [Fact]
    public void Story_ReadingPlaysNarrationWithSubtitlesTurnsPagesAndPlaysRecordings()
    {
        Record(1, 1f);
        Record(2, 1f);
        var b = BuildBook(language: 1);
        Frames(1, Dt);
        // Page index 0 has no Rec0.wav, so its button is grey even though pages 1 and 2 have
        // recordings.
        Assert.Equal(Grey, b.WavBtn.color);              // page 1 has no recording

        b.Sys.Start_FunRead();                           // tap anywhere to start
        Assert.True(Is(b.Sys.Start_Anim, "Start_BG"));
        // The intro runs its own animation; these frames only pass time before the closing event
        // is fired by hand.
        Frames(4, Dt);
        b.Intro.Start_Anim_End();                        // the intro's closing animation event
        Assert.False(b.Cover.activeSelf || b.CoverUI.activeSelf);
        // Language 1 was chosen, so the clip comes from the second array.
        Assert.Equal("L1P0", b.Voice.clip.name);
        Assert.True(b.Voice.isPlaying);
        Frames(1, Dt);
        Assert.Equal("p0 l1 a", b.Subtitle.text);        // subtitles follow the narration
        // The narration has now played 1.5 s, past the 1 s mark of line "b".
        Frames(5, Dt);
        Assert.Equal("p0 l1 b", b.Subtitle.text);
        // At 2 s the clip ends, and the book moves on to index 1 and starts its narration.
        Frames(2, Dt);                                   // narration over after 2 s: the page turns
        Assert.Equal(1, b.Sys.This_Page);
        Assert.False(b.Sys.Page_Obj[0].activeSelf);
        Assert.True(b.Sys.Page_Obj[1].activeSelf);
        Assert.Equal("Story 1\nmore", b.Story.text);
        Assert.Equal("L1P1", b.Voice.clip.name);
        Frames(1, Dt);
        Assert.Equal("Seite 2 von 11", b.Counter.text);
        Assert.Equal("p1 l1 a", b.Subtitle.text);
        // Index 1 has Rec1.wav, so its button is lit.
        Assert.Equal(Color.white, b.WavBtn.color);

        b.Audio.Play_Wav_Audios();                       // the recording button
        Assert.Equal("Rec1", b.Voice.clip.name);
        Assert.True(b.Voice.isPlaying);
        // The 1 s recording ends inside these 4 frames; after the turn, index 2 plays its
        // recording rather than its narration.
        Frames(4, Dt);                                   // the 1 s recording ends: next page, its recording
        Assert.Equal(2, b.Sys.This_Page);
        Assert.Equal("Rec2", b.Voice.clip.name);
        b.Sys.Up_Page();                                 // previous page
        Assert.Equal(1, b.Sys.This_Page);
        Assert.Equal("Story 1\nmore", b.Story.text);
        // Going back keeps recording mode, so Rec1 plays instead of "L1P1".
        Assert.Equal("Rec1", b.Voice.clip.name);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Story_PreviousOnFirstPageDoesNothing_NextPastTheLastShowsTheEnding()
    {
        // With both indexes on one object, the deactivate-old and activate-new steps of a page
        // turn must not leave the shared scene hidden.
        var b = BuildBook(sys => sys.Page_Obj[7] = sys.Page_Obj[6]);   // pages 7 and 8 share one scene
        Frames(1, Dt);
        b.Sys.Up_Page();
        Assert.Equal(0, b.Sys.This_Page);
        Assert.True(b.Sys.Page_Obj[0].activeSelf);
        Assert.False(b.Voice.isPlaying);
        Assert.False(b.Sys.Up_Btn.activeSelf);

        // Seven turns from index 0 land on index 7.
        for (int i = 0; i < 7; i++) b.Sys.Next_Page();
        Assert.Equal(7, b.Sys.This_Page);
        Assert.True(b.Sys.Page_Obj[7].activeSelf);      // the shared scene stays on
        Assert.True(b.Sys.Up_Btn.activeSelf);
        // Three more turns reach index 10, the last page.
        for (int i = 0; i < 3; i++) b.Sys.Next_Page();
        Assert.Equal("L0P10", b.Voice.clip.name);
        Assert.False(b.End.activeSelf);

        b.Sys.Next_Page();                               // past page 11: the ending
        // The page index stays at 10 while the ending shows; the last page is hidden along with
        // the next button and the narration.
        Assert.Equal(10, b.Sys.This_Page);
        Assert.True(b.End.activeSelf);
        Assert.False(b.Sys.Page_Obj[10].activeSelf);
        Assert.False(b.Sys.Next_Btn.activeSelf);
        Assert.False(b.Voice.isPlaying);

        b.Sys.Up_Page();                                 // back from the ending to page 11, narrated again
        Assert.False(b.End.activeSelf);
        Assert.True(b.Sys.Page_Obj[10].activeSelf);
        Assert.True(b.Sys.Next_Btn.activeSelf);
        Assert.True(b.Voice.isPlaying);
        // A further Up_Page from index 10 goes to 9, so the ending counts as a step past the last
        // page, not as a page of its own.
        b.Sys.Up_Page();
        Assert.Equal(9, b.Sys.This_Page);
        Assert.Equal("Story 9\nmore", b.Story.text);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Story_MissingRecordingGreysItsButtonAndTheOriginalNarrationPlays()
    {
        Record(1, 1f);
        var b = BuildBook();
        Frames(1, Dt);
        // Narration is started by the intro's closing event without Start_FunRead.
        b.Intro.Start_Anim_End();
        Frames(1, Dt);
        Assert.Equal(Grey, b.WavBtn.color);
        // No recording exists for index 0, so the original narration keeps playing.
        b.Audio.Play_Wav_Audios();                       // the grey button does nothing
        Frames(1, Dt);
        Assert.Equal("L0P0", b.Voice.clip.name);
        Assert.True(b.Voice.isPlaying);
        // 9 frames make 2.25 s since narration began, past the 2 s clip, so index 1 is showing and
        // Rec1.wav lights its button.
        Frames(7, Dt);                                   // page 2 has a recording: its button lights
        Assert.Equal(1, b.Sys.This_Page);
        Assert.Equal("L0P1", b.Voice.clip.name);
        Assert.Equal(Color.white, b.WavBtn.color);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Story_CharactersWalkWaitReturnAndStartOverWhenNarrationReplays()
    {
        Animator duckAnim = null, cowAnim = null;
        var b = BuildBook(sys =>
        {
            var page = sys.Page_Obj[0].transform;
            duckAnim = Add<Animator>("Duck");
            duckAnim.transform.SetParent(page);
            var walk = Add<Fun_P2>("DuckWalk");
            walk.transform.SetParent(page);
            // The walker moves the duck transform from home to pond and switches its animator
            // between the walking and waiting states.
            walk.Duck_Anim = duckAnim; walk.Duck_Position = duckAnim.transform;
            walk.Start_Position = Spot("Home", 0); walk.Target_Position = Spot("Pond", 5);
            // At speed 10 and 0.25 s a frame the duck covers 2.5 units each frame, so the 5-unit
            // walk takes 2 frames and the 1 s wait takes 4.
            walk.Sad_Time = 1; walk.Speeds = 10; walk.Fun_System_CS = sys;
            walk.Anim_Naqme_1 = "Walk"; walk.Anim_Naqme_2 = "Sad";
            var chew = Add<Plays_Anim>("CowChew");
            chew.Play_Anim = cowAnim = Add<Animator>("Cow"); chew.Anim_Name = "Chew";
        });
        var duck = duckAnim.transform;
        Frames(1, Dt);
        // One frame moves it 2.5 of the 5 units toward the pond, facing +x.
        Assert.Equal(2.5f, duck.position.x, 3);
        Assert.True(Is(duckAnim, "Walk") && duck.forward.x > 0.9f);
        Assert.True(Is(cowAnim, "Chew"));
        Frames(2, Dt);                                   // at the pond it waits
        Assert.Equal(5f, duck.position.x, 3);
        Assert.True(Is(duckAnim, "Sad"));
        Frames(5, Dt);                                   // after 1 s it turns home
        Assert.True(Is(duckAnim, "Walk") && duck.forward.x < -0.9f);
        Frames(1, Dt);
        // On the way back it is again halfway, now facing -x.
        Assert.Equal(2.5f, duck.position.x, 3);

        // Replaying the narration makes the walker start again from home, so a frame later the
        // duck is 2.5 units out, facing the pond.
        b.Audio.Play_Original_Sound();                   // the narration replays
        Frames(1, Dt);
        Assert.Equal(2.5f, duck.position.x, 3);          // from home, walking out again
        Assert.True(duck.forward.x > 0.9f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Story_PagesSevenToTenShowTheirOwnScenes()
    {
        Transform duck = null, woman = null, swim = null, flyer = null;
        GameObject family = null;
        var b = BuildBook(sys =>
        {
            // Indexes 6 to 9 share one object, so the page-7-to-10 component stays active through
            // those turns and picks each page's scene from the page index.
            for (int p = 7; p <= 9; p++) sys.Page_Obj[p] = sys.Page_Obj[6];   // one scene object for pages 7-10
            var scene = sys.Page_Obj[6].transform;
            var p7 = Add<Fun_P7>("Pages7to10");
            p7.transform.SetParent(scene);
            p7.Fun_System_CS = sys;
            p7.Duck_Anim = Add<Animator>("PacingDuck");
            p7.Duck_Anim.transform.SetParent(scene);
            p7.Duck_Position = duck = p7.Duck_Anim.transform;
            p7.Start_Position = Spot("A", 0); p7.Target_Position = Spot("B", 40);
            p7.Women_Position = woman = new GameObject("Woman").transform;
            woman.SetParent(scene);
            p7.Women_Start_Position = Spot("Door", 0); p7.Women_Target_Position = Spot("Yard", 300); p7.Woment_Times = 0.5f;
            p7.Famil_Obj = family = new GameObject("Family");
            family.transform.SetParent(scene);
            p7.Swim_Duck_Position = swim = new GameObject("SwimDuck").transform;
            swim.SetParent(scene);
            p7.Swim_Duck_Start_Position = Spot("Bank", 0);
            // The swimming route has two waypoints, 10 units apart along x and then 10 along z.
            p7.Swim_Duck_Target_Position = new[] { Spot("W1", 10), Spot("W2", 10, 10) };
            // At 20 units a second the swimmer moves 5 units a frame, so the 20-unit route takes 4
            // frames; the 7 frames stepped here cover it.
            p7.Swim_Duck_Speed = 20;
            var p11 = p7.Fun_P11_CS = Add<Fun_P11>("FlyingDuck");   // page 11's duck
            p11.transform.SetParent(sys.Page_Obj[10].transform);
            p11.Duck_Anim = Add<Animator>("Flyer");
            p11.Duck_Anim.transform.SetParent(sys.Page_Obj[10].transform);
            flyer = p11.Duck_Anim.transform;
            p11.Start_Position = Spot("Nest", 7, 7);
            p11.Fun_P7_CS = p7;
        });
        Frames(1, Dt);
        // Six turns from index 0 reach index 6, the first page of the shared scene.
        for (int i = 0; i < 6; i++) b.Sys.Next_Page();
        Frames(1, Dt);                                   // page 7: the duck paces
        Assert.True(duck.gameObject.activeSelf);
        Assert.False(family.activeSelf || swim.gameObject.activeSelf);
        Assert.Equal(20f, duck.position.x, 3);

        b.Sys.Next_Page();                               // page 8: the woman waits 0.5 s, then comes out
        Frames(2, Dt);
        // After 0.5 s the woman has not moved yet; one more frame puts her halfway, at 150 of the
        // 300 units.
        Assert.Equal(0f, woman.position.x, 3);
        Frames(1, Dt);
        Assert.Equal(150f, woman.position.x, 3);

        b.Sys.Next_Page();                               // page 9: the family instead of the duck
        Frames(1, Dt);
        Assert.False(duck.gameObject.activeSelf);
        Assert.True(family.activeSelf);
        // On index 8 the woman is back at her start.
        Assert.Equal(0f, woman.position.x, 3);

        b.Sys.Next_Page();                               // page 10: the duck swims its way; page 11's duck is placed
        Frames(1, Dt);
        Assert.True(swim.gameObject.activeSelf);
        Assert.Equal(5f, swim.position.x, 3);
        // Entering index 9 also places page 11's flying duck at its nest.
        Assert.True(flyer.position == new Vector3(7, 0, 7));
        Frames(6, Dt);
        Assert.True(swim.position == new Vector3(10, 0, 10));

        b.Sys.Up_Page();                                 // back to page 9: the swimmer hides, back at the bank
        Frames(1, Dt);
        Assert.False(swim.gameObject.activeSelf);
        // Leaving the swim page puts the swimmer back at the bank, which is at the origin.
        Assert.True(swim.position == Vector3.zero);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Story_SecondCharactersFollowTheirTimers()
    {
        Animator p3Duck = null, p4Duck = null, cow = null, p5Duck = null, sheep = null;
        GameObject angry = null;
        BuildBook(sys =>
        {
            var p3 = Add<Fun_P3>("P3");
            p3.Duck_Anim = p3Duck = Add<Animator>("P3Duck");
            p3.Duck_Position = p3Duck.transform;
            p3.Start_Position = Spot("P3Home", 0); p3.Target_Position = Spot("P3Gate", 5);
            p3.Start_Times = 0.5f; p3.Sad_Time = 0.5f; p3.Speeds = 10;
            p3.Anim_Naqme_1 = "Walk"; p3.Anim_Naqme_2 = "Idle"; p3.Fun_System_CS = sys;
            var p4 = Add<Fun_P4>("P4");
            p4.Duck_Anim = p4Duck = Add<Animator>("P4Duck");
            p4.Duck_Obj = p4Duck.gameObject; p4.Cow_Anim = cow = Add<Animator>("Cow");
            p4.Start_Position = Spot("P4Home", 0); p4.Target_Position = Spot("P4Barn", 5);
            p4.Move_Speeds = 10; p4.Cow_Talk_Time = 0.5f; p4.Cow_Talking_Time = 0.5f; p4.Fun_System_CS = sys;
            var p5 = Add<Fun_P5>("P5");
            p5.Duck_Anim = p5Duck = Add<Animator>("P5Duck");
            p5.Duck_Position = p5Duck.transform; p5.Sheep_Anim = sheep = Add<Animator>("Sheep");
            p5.Start_Position = Spot("P5Home", 0); p5.Target_Position = Spot("P5Field", 40);
            p5.Sad_Time = 1; p5.Sheep_Set_Angre_Time = 0.5f;
            p5.Angry_Obj = angry = new GameObject("Angry"); p5.Fun_System_CS = sys;
        });
        // These components sit on no page object and run from the first frame, with timings in 0.5
        // s steps.
        Frames(2, Dt);                                   // P3's duck waits 0.5 s before setting out
        Assert.Equal(0f, p3Duck.transform.position.x, 3);
        Assert.True(Is(p3Duck, "Idle"));
        Frames(2, Dt);
        Assert.Equal(2.5f, p3Duck.transform.position.x, 3);
        Assert.True(Is(p3Duck, "Walk"));
        // P4's duck is already at the 5-unit barn after 1 s at speed 10, showing state "Take 001".
        Assert.True(Is(p4Duck, "Take 001") && p4Duck.transform.position.x == 5f);
        Assert.True(Is(cow, "Talk"));                    // the cow talks after 0.5 s standing
        Assert.True(Is(p5Duck, "Sad") && Is(sheep, "Eat") && !angry.activeSelf);
        Frames(2, Dt);                                   // the sheep turns angry 0.5 s after the duck came
        Assert.True(Is(sheep, "angry") && angry.activeSelf);
        Frames(1, Dt);
        Assert.True(Is(cow, "Stand"));
        // After P5's 1 s wait the duck has walked the 40 units home, and the sheep leaves its
        // angry state.
        Frames(4, Dt);                                   // P5's duck is home: the sheep eats again
        Assert.Equal(0f, p5Duck.transform.position.x, 3);
        Assert.True(Is(sheep, "Eat") && !angry.activeSelf);
        Assert.Equal(5f, p4Duck.transform.position.x, 3);   // P4's duck stays
        Assert.Empty(Host.Errors);
    }
}
