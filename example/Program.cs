/*
 * Main seeds the engine's random numbers and has Host call BuildScene to set every field the game
 * reads. It then drives the game only through Host.Frame, Host.MouseDown and Host.MouseUp,
 * printing the game's own fields after each step. The static game and cam are set in BuildScene
 * and read by Main and ClickTwo, so Host.Build must come first. The round runs in a fixed order:
 * deal, the preview's two animation events, a mismatched pair, a matched pair, then frames until
 * the end screen shows.
 */
using System.Linq;
using UnityEngine;

// The host's part for one scene: builds the card memory game in code, plays one round as the engine
// and a player would, and prints what the game shows after each step.
static class Program
{
    static CarGameSystem game;
    static Camera cam;

    static void Main()
    {
        Random.InitState(3);
        Host.Build(BuildScene);
        Host.Frame(0.1f);                                   // Start: the cards are dealt
        System.Console.WriteLine("Cards dealt:");
        foreach (GameObject c in game.ScenceCards)
            System.Console.WriteLine("  " + c.name + " (pair " + c.GetComponent<CarsGame>().PairNumber + ") at " + c.transform.position);

        CardTimeAnimator anim = Object.FindObjectOfType<CardTimeAnimator>();
        anim.Look_Time_start();                             // preview animation events
        Run(1f);
        System.Console.WriteLine("Preview: cards shown face up: " + game.ScenceCards.All(c => c.GetComponent<Animator>().GetBool("LookOpen")));
        anim.Look_Time_End();
        Run(0.5f);
        System.Console.WriteLine("Play: time " + game.TimeText.text);

        CarsGame[] cards = game.ScenceCards.Select(c => c.GetComponent<CarsGame>()).ToArray();
        // First and Last give two different cards only when at least two dealt cards carry pair 1;
        // otherwise a1 and a2 are the same card.
        CarsGame a1 = cards.First(c => c.PairNumber == 1), a2 = cards.Last(c => c.PairNumber == 1);
        CarsGame b1 = cards.First(c => c.PairNumber == 2);
        // Only two pairs lie on the table, so the mismatch comes before the match.
        ClickTwo(a1, b1);
        System.Console.WriteLine("  different pairs: \"no\" sound " + Heard(game.noAnsAudio) + ", both turned back: "
            + (a1.GetComponent<Collider>().enabled && b1.GetComponent<Collider>().enabled) + "; pairs found " + Pairs(cards) + "; time " + game.TimeText.text);
        ClickTwo(a1, a2);
        System.Console.WriteLine("  one pair: \"yes\" sound " + Heard(game.yesAnsAudio) + ", both stay face up: "
            + (a1.IsBinGoBool && a2.IsBinGoBool) + "; pairs found " + Pairs(cards) + "; time " + game.TimeText.text);

        // At most 600 frames of 0.1 s, 60 s of game time, so the loop ends even if the end screen
        // never shows; GameTimes is 20.
        for (int i = 0; i < 600 && !game.GameOverGUI.gameObject.activeSelf; i++) Host.Frame(0.1f);
        System.Console.WriteLine("Clock ran out: time " + game.TimeText.text + "; end screen shown: " + game.GameOverGUI.gameObject.activeSelf);
        // Stars are counted by enabled image and the rating is named by its texture; -1 as the
        // default shows the key was never written.
        System.Console.WriteLine("End screen: pairs found " + game.passnumber.text + ", stars " + game.passstar.Count(s => s.enabled) + " of 5 ("
            + game.passtext.texture.name + "), PlayerPrefs \"cardnumber\" = " + PlayerPrefs.GetInt("cardnumber", -1));
        if (Host.Errors.Count > 0) System.Console.WriteLine("Script errors: " + Host.Errors.Count + ": " + Host.Errors[0]);
    }

    static void BuildScene()
    {
        // Orthographic at z = -10 with the default rotation, so it looks along +z at the cards on
        // z = 0; ClickTwo turns card positions into taps through it.
        cam = new GameObject("CardCamera").AddComponent<Camera>();
        cam.orthographic = true;
        cam.transform.position = new Vector3(0, 0, -10);
        AudioSource touch = Sound("Touch_Button_Card");

        var root = new GameObject("CardGame");
        game = root.AddComponent<CarGameSystem>();
        game.Cameras = cam;
        game.Touch_Sound = touch;
        game.noAnsAudio = Sound("NoAnswer");
        game.yesAnsAudio = Sound("YesAnswer");
        game.WinAudio = Sound("Win");
        game.backgroudAudio = Sound("Background");
        game.backgroudAudio.loop = true;
        // The two lists each hold one card of pair 1 and one of pair 2, four cards for the four
        // positions below.
        game.AllCards = new[] { Card("Apple", 1), Card("Bear", 2) };
        game.AllCards2 = new[] { Card("Apple2", 1), Card("Bear2", 2) };
        game.CardPositions = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            game.CardPositions[i] = new GameObject("CardPosition" + i).transform;
            // x = -3 + 2i gives -3, -1, 1 and 3: four slots 2 units apart, centred on the origin.
            game.CardPositions[i].position = new Vector3(-3 + 2 * i, 0, 0);
        }
        game.Get_Parent_Object = new GameObject("Cards");
        game.RePlayGUI = Gui("RePlay", 448, 100);
        game.GameOverGUI = Gui("GameOver", 256, 200);
        game.EndGUI = Gui("End", 20, 680);
        game.AudioGUI = Gui("Audio", 940, 680);
        game.AudioTexture = new Texture[] { new Texture2D(1, 1) { name = "sound on" }, new Texture2D(1, 1) { name = "sound off" } };
        game.AudioGUI.texture = game.AudioTexture[0];
        game.passtext = Gui("PassText", 400, 500);
        game.passtexttexture = new Texture[6];
        for (int i = 0; i < 6; i++) game.passtexttexture[i] = new Texture2D(1, 1) { name = "rating " + i };
        game.passstar = Enumerable.Range(0, 5).Select(i => Gui("Star" + i, 300 + 80 * i, 400)).ToArray();
        game.passnumber = new GameObject("PassNumber").AddComponent<GUIText>();
        game.TimeText = new GameObject("TimeText").AddComponent<GUIText>();
        game.TimeText.gameObject.SetActive(false);
        game.GameTimes = 20;
        game.LookTimeAnim = new GameObject("LookTime").AddComponent<Animator>();
        game.LookTimeAnim.gameObject.SetActive(false);
        // Main finds this object again with FindObjectOfType to fire the preview's animation
        // events by hand.
        new GameObject("CardTimeAnim").AddComponent<CardTimeAnimator>().gameObject.AddComponent<Animator>();
    }

    static GameObject Card(string name, int pair)
    {
        GameObject p = Host.Prefab(name);
        // Each card carries its pair number, an Animator whose LookOpen flag Main reads, and a box
        // collider.
        p.AddComponent<CarsGame>().PairNumber = pair;
        p.AddComponent<Animator>();
        p.AddComponent<BoxCollider>();
        return p;
    }

    static AudioSource Sound(string name)
    {
        AudioSource s = new GameObject(name).AddComponent<AudioSource>();
        // ClickTwo waits 1.3 s after the second tap before the sound is checked, less than this
        // clip's length.
        s.clip = AudioClip.Create(name, 2 * 44100, 1, 44100, false);   // 2 s
        return s;
    }

    // A legacy GUI button: no scale, a 64x64 pixel inset at (x, y).
    static GUITexture Gui(string name, float x, float y)
    {
        GUITexture g = new GameObject(name).AddComponent<GUITexture>();
        g.transform.localScale = Vector3.zero;
        g.pixelInset = new Rect(x, y, 64, 64);
        return g;
    }

    // A tap on each card at its screen point, then time for the game to judge them.
    static void ClickTwo(CarsGame first, CarsGame second)
    {
        System.Console.Write("Click");
        foreach (CarsGame c in new[] { first, second })
        {
            Vector3 p = cam.WorldToScreenPoint(c.transform.position);
            System.Console.Write(" " + c.name + " at screen (" + p.x + ", " + p.y + ")");
            // Press, one 0.1 s frame held, release, then 0.3 s before the next card, so each tap
            // spans a frame.
            Host.MouseDown(p);
            Host.Frame(0.1f);
            Host.MouseUp(p);
            Run(0.3f);
        }
        Run(1f);
        System.Console.WriteLine();
    }

    static void Run(float seconds)
    {
        // Steps of 0.1 s; the 0.01 margin absorbs float drift in t, so Run(1f) makes 10 frames,
        // not 11, and Run(0.5f) makes 5.
        for (float t = 0; t < seconds - 0.01f; t += 0.1f) Host.Frame(0.1f);
    }

    static string Heard(AudioSource s) => s.isPlaying ? "playing" : "silent";
    /// <summary>
    /// Each found pair leaves two cards with IsBinGoBool set, so the count is halved; an odd count
    /// rounds down.
    /// </summary>
    static int Pairs(CarsGame[] cards) => cards.Count(c => c.IsBinGoBool) / 2;
}
