/*
 * Tests the card memory game and its tutorial by building their scenes in code and clicking
 * through them. BuildCardGame resets the game's static flags and gives CarGameSystem card prefabs,
 * positions, sounds and legacy GUITexture buttons. It then steps one frame so the cards are dealt.
 * Play begins only after the preview animation's two events, which Preview calls by hand. Pick
 * clicks two cards at their CardCamera screen points and leaves frames for the game to judge them.
 * The tests cover dealing, matching and mismatching, the star rating when a round ends, replay,
 * and the audio button.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 1 and 2: the card memory game and its tutorial.</summary>
public class CardGameTests : SceneTest
{
    CarGameSystem game;
    Camera cam;
    CardTimeAnimator timeAnim;

    // The card game's scene: `pairs` card types dealt onto 2 * pairs positions in a row.
    void BuildCardGame(int pairs, float gameTimes)
    {
        // Both are static, so values left by an earlier test or by an earlier round of the star
        // loop would carry over; zero puts them back.
        CarGameSystem.IsBinGoNumber = 0;
        CarGameSystem.Touch_Card_Delat_Time = 0;
        Host.Build(() =>
        {
            cam = Add<Camera>("CardCamera");
            cam.transform.position = new Vector3(0, 0, -10);
            game = Add<CarGameSystem>("CardGame");
            game.Touch_Sound = Sound("Touch_Button_Card");
            game.noAnsAudio = Sound("No");
            game.yesAnsAudio = Sound("Yes");
            game.WinAudio = Sound("Win");
            game.backgroudAudio = Sound("Background");
            // AllCards and AllCards2 each hold one card per pair number from 1 to pairs, so every
            // pair number appears twice.
            game.AllCards = Enumerable.Range(1, pairs).Select(p => Card("A" + p, p)).ToArray();
            game.AllCards2 = Enumerable.Range(1, pairs).Select(p => Card("B" + p, p)).ToArray();
            game.CardPositions = Enumerable.Range(0, 2 * pairs).Select(i => new GameObject("Pos" + i).transform).ToArray();
            // Positions start at x = -6 and step 0.5, so 11 pairs span -6 to 4.5, all on z = 0 in
            // front of the camera at z = -10.
            for (int i = 0; i < 2 * pairs; i++) game.CardPositions[i].position = new Vector3(-6 + 0.5f * i, 0, 0);
            game.Get_Parent_Object = new GameObject("Cards");
            game.RePlayGUI = Gui(448, 100);
            game.GameOverGUI = Gui(256, 200);
            game.EndGUI = Gui(20, 680);
            game.AudioGUI = Gui(940, 680);
            // Index 0 is the sound-on texture and index 1 the muted one, as the audio test checks.
            game.AudioTexture = new Texture[] { new Texture2D(1, 1), new Texture2D(1, 1) };
            game.AudioGUI.texture = game.AudioTexture[0];
            game.passtext = Gui(400, 500);
            // Six pass texts, one for each star count from 0 to 5. The end screen shows
            // passtexttexture[stars].
            game.passtexttexture = Enumerable.Range(0, 6).Select(i => (Texture)new Texture2D(1, 1)).ToArray();
            // Five star buttons, of which the first `stars` are enabled at the end.
            game.passstar = Enumerable.Range(0, 5).Select(i => Gui(300 + 80 * i, 400)).ToArray();
            game.passnumber = Add<GUIText>("PassNumber");
            game.TimeText = Add<GUIText>("TimeText");
            game.TimeText.gameObject.SetActive(false);
            // The round's clock in seconds. It is shown as "mm:ss" in TimeText.
            game.GameTimes = gameTimes;
            game.LookTimeAnim = Add<Animator>("LookTime");
            game.LookTimeAnim.gameObject.SetActive(false);
            timeAnim = Add<CardTimeAnimator>("CardTimeAnim");
        });
        // One frame lets the game deal its cards before the test reads ScenceCards.
        Frames(1);
    }

    static GameObject Card(string name, int pair)
    {
        GameObject p = Host.Prefab(name);
        // The pair number is what matching compares. The Animator carries the LookOpen and NoTurn
        // flags the tests read.
        p.AddComponent<CarsGame>().PairNumber = pair;
        p.AddComponent<Animator>();
        // A 0.4 cube lies within the 0.5 spacing, so a click at a card's centre hits only that
        // card.
        p.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 0.4f);
        return p;
    }

    static AudioSource Sound(string name)
    {
        AudioSource s = Add<AudioSource>(name);
        // 2 * 44100 samples at 44100 Hz is a 2 s clip, long enough for isPlaying to hold when it
        // is checked a few frames after it starts.
        s.clip = AudioClip.Create(name, 2 * 44100, 1, 44100, false);
        return s;
    }

    // A legacy GUI button: no scale, a 64x64 pixel inset.
    static GUITexture Gui(float x, float y)
    {
        GUITexture g = Add<GUITexture>("Gui");
        // With zero scale, only the pixel inset sets the button's screen rectangle, and Centre
        // clicks its middle.
        g.transform.localScale = Vector3.zero;
        g.pixelInset = new Rect(x, y, 64, 64);
        return g;
    }

    /// <summary>
    /// Reads the cards in dealt order through their CarsGame component.
    /// </summary>
    CarsGame[] Cards => game.ScenceCards.Select(c => c.GetComponent<CarsGame>()).ToArray();

    // The preview animation's events, then play begins.
    void Preview(float dt = 0.1f)
    {
        // The start event opens all cards face up. The end event, followed by four frames, turns
        // them down and starts play.
        timeAnim.Look_Time_start();
        Frames(2, dt);
        timeAnim.Look_Time_End();
        Frames(4, dt);
    }

    // A click on each card where the CardCamera shows it, then time to judge them.
    void Pick(CarsGame a, CarsGame b)
    {
        foreach (CarsGame c in new[] { a, b })
        {
            Click(cam.WorldToScreenPoint(c.transform.position));
            Frames(3);
        }
        // Ten extra frames give the game time to judge the pair and play its answer sound.
        Frames(10);
    }

    static Vector3 Centre(GUITexture g) => g.GetScreenRect().center;

    [Fact]
    public void CardGame_DealsPreviewsMatchesAndRatesWhenTimeRunsOut()
    {
        // A stale value, to show the end of the round overwrites it.
        PlayerPrefs.SetInt("cardnumber", 99);
        BuildCardGame(2, 5);
        CarsGame[] cards = Cards;
        Assert.Equal(4, cards.Length);
        // Every position holds exactly one card.
        Assert.Equal(game.CardPositions.Select(p => p.position.x).OrderBy(x => x), cards.Select(c => c.transform.position.x).OrderBy(x => x));
        Assert.Equal(new[] { 1, 1, 2, 2 }, cards.Select(c => c.PairNumber).OrderBy(n => n));

        timeAnim.Look_Time_start();
        Frames(2);
        Assert.True(cards.All(c => c.GetComponent<Animator>().GetBool("LookOpen")));
        Assert.True(game.TimeText.gameObject.activeSelf);
        timeAnim.Look_Time_End();
        Frames(4);
        Assert.True(CarGameSystem.IsPlayGames);
        Assert.False(cards.Any(c => c.GetComponent<Animator>().GetBool("LookOpen")));

        CarsGame[] one = cards.Where(c => c.PairNumber == 1).ToArray();
        Pick(one[0], one[1]);
        Assert.True(game.yesAnsAudio.isPlaying);
        Assert.True(one.All(c => c.IsBinGoBool));
        // One pair is found well inside the 5 s clock, so the clock must still show 1 to 4 seconds
        // left.
        Assert.Matches("^00:0[1-4]$", game.TimeText.text);

        // Waits up to 100 frames for the clock to end the round.
        for (int i = 0; i < 100 && !game.GameOverGUI.gameObject.activeSelf; i++) Frames(1);
        Assert.Equal("00:00", game.TimeText.text);
        Assert.True(game.GameOverGUI.gameObject.activeSelf && game.RePlayGUI.gameObject.activeSelf);
        Assert.Equal("1", game.passnumber.text);
        // One pair found gives no stars, so the first pass text and a "cardnumber" of 0 are
        // expected.
        Assert.DoesNotContain(game.passstar, s => s.enabled);
        Assert.Same(game.passtexttexture[0], game.passtext.texture);
        Assert.Equal(0, PlayerPrefs.GetInt("cardnumber"));
        // The end screen plays the win sound and mutes the background.
        Assert.True(game.WinAudio.isPlaying && game.backgroudAudio.mute);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CardGame_TutorialTurnsCardsAndSkipShowsTheGame()
    {
        HandContorl hand = null;
        CardFlash flash = null;
        GameObject guide = null, gameRoot = null;
        Host.Build(() =>
        {
            gameRoot = new GameObject("CardGameRoot");
            guide = new GameObject("CardGuide");
            hand = guide.AddComponent<HandContorl>();
            hand.cardrotation = Enumerable.Range(0, 4).Select(i =>
            {
                Animation a = Add<Animation>("DemoCard" + i);
                a.defaultClip = "turn";
                a.transform.SetParent(guide.transform);
                return a;
            }).ToArray();
            hand.Deleteobj = guide;
            hand.hideobj = gameRoot;
            hand.yessound = Sound("Yes");
            hand.Touch_Sound = Sound("Touch");
            hand.SkipGUI = Gui(900, 20);
            flash = Add<CardFlash>("Flash");
            flash.playani = Enumerable.Range(0, 2).Select(i =>
            {
                SpriteRenderer s = Add<SpriteRenderer>("Sparkle" + i);
                s.enabled = false;
                s.gameObject.AddComponent<Animation>().defaultClip = "sparkle";
                return s;
            }).ToArray();
        });
        Frames(1);
        // The game root stays hidden while the tutorial runs.
        Assert.False(gameRoot.activeSelf);

        // The hand's animation events.
        hand.onecard();
        hand.twocard();
        hand.threecard();
        hand.fourcard();
        hand.yesvoice();
        Assert.True(hand.cardrotation.All(a => a.IsPlaying("turn")));
        Assert.True(hand.yessound.isPlaying);
        // Shows and animates every sparkle sprite.
        flash.go();
        Assert.True(flash.playani.All(s => s.enabled && s.GetComponent<Animation>().IsPlaying("sparkle")));

        // Skip: the press only shrinks the button and clicks; the release leaves the tutorial.
        Vector3 skip = Centre(hand.SkipGUI);
        // The press must play the click and leave both the guide and the hidden game as they are.
        Host.MouseDown(skip);
        Frames(1);
        Assert.True(hand.Touch_Sound.isPlaying);
        Assert.True(guide != null && !gameRoot.activeSelf);
        Host.MouseUp(skip);
        Frames(1);
        // Unity's overloaded == reports a destroyed object as null, so this checks that the
        // release destroyed the guide.
        Assert.True(guide == null);
        Assert.True(gameRoot.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CardGame_StarsAndCardnumberFollowPairsFound()
    {
        // (pairs found, stars): each band's edge; the board holds exactly those pairs, all found.
        foreach ((int pairs, int stars) in new[] { (2, 0), (3, 1), (6, 2), (7, 3), (10, 4), (11, 5) })
        {
            // Clears the scene between rounds so each board is built fresh.
            Host.Reset();
            // A 600 s clock keeps time from ending the round, so only finding the last pair ends
            // it.
            BuildCardGame(pairs, 600);
            Preview();
            foreach (IGrouping<int, CarsGame> pair in Cards.GroupBy(c => c.PairNumber))
                Pick(pair.First(), pair.Last());
            Frames(12);
            Assert.True(game.GameOverGUI.gameObject.activeSelf, pairs + " pairs: no end screen");
            Assert.Equal(pairs.ToString(), game.passnumber.text);
            Assert.Equal(Enumerable.Range(0, 5).Select(i => i < stars), game.passstar.Select(s => s.enabled));
            Assert.Same(game.passtexttexture[stars], game.passtext.texture);
            Assert.Equal(stars, PlayerPrefs.GetInt("cardnumber", -1));
            Assert.Empty(Host.Errors);
        }
    }

    [Fact]
    public void CardGame_MismatchTurnsBackWithNoSoundAndMatchStaysUp()
    {
        BuildCardGame(2, 60);
        Preview();
        CarsGame[] cards = Cards;
        CarsGame a1 = cards.First(c => c.PairNumber == 1), a2 = cards.Last(c => c.PairNumber == 1);
        CarsGame b1 = cards.First(c => c.PairNumber == 2);
        Animator ta = a1.GetComponent<Animator>(), tb = b1.GetComponent<Animator>();

        Click(cam.WorldToScreenPoint(a1.transform.position));
        Frames(3);
        Click(cam.WorldToScreenPoint(b1.transform.position));
        bool turnedBack = false;
        for (int i = 0; i < 12; i++)
        {
            Frames(1);
            // Checked on every frame and kept once seen, since the test needs both cards flagged
            // together on some frame, not on the last one.
            turnedBack |= ta.GetBool("NoTurn") && tb.GetBool("NoTurn");
        }
        Assert.True(turnedBack);
        Assert.True(game.noAnsAudio.isPlaying);
        Assert.False(game.yesAnsAudio.isPlaying);
        // Mismatched cards keep their colliders, so they can be clicked again.
        Assert.True(a1.GetComponent<Collider>().enabled && b1.GetComponent<Collider>().enabled);
        Assert.False(a1.IsBinGoBool || b1.IsBinGoBool);

        // The turned-back card takes a click again; a match stays face up, clicks no longer reach it.
        Pick(a1, a2);
        Assert.True(game.yesAnsAudio.isPlaying);
        Frames(10);
        Assert.True(a1.IsBinGoBool && a2.IsBinGoBool);
        // A matched card's collider is off, so later clicks cannot reach it.
        Assert.False(ta.GetBool("NoTurn") || a1.GetComponent<Collider>().enabled || a2.GetComponent<Collider>().enabled);
        Assert.False(b1.IsBinGoBool);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CardGame_ClockEndsRoundAndReplayDealsAgain()
    {
        BuildCardGame(2, 4);
        // Kept to prove that replay destroys the first deal.
        GameObject[] first = game.ScenceCards.ToArray();
        Vector3 replay = Centre(game.RePlayGUI);

        // With 0.5 s frames the 4 s clock lands exactly on 0: that too ends the round.
        Preview(0.5f);
        Frames(12, 0.5f);
        Assert.True(game.GameOverGUI.gameObject.activeSelf, "clock at 0 did not end the round");

        Click(replay);
        Frames(1);
        Assert.True(first.All(c => c == null));
        // Replay deals four new unmatched cards and restarts the preview, so the test ends the
        // preview by hand.
        Assert.Equal(4, game.ScenceCards.Count(c => c != null && !c.GetComponent<CarsGame>().IsBinGoBool));
        Assert.False(game.GameOverGUI.gameObject.activeSelf || game.RePlayGUI.gameObject.activeSelf);
        Assert.True(game.LookTimeAnim.gameObject.activeSelf);

        // The new round plays: a pair counts again.
        timeAnim.Look_Time_End();
        Frames(4);
        CarsGame[] one = Cards.Where(c => c.PairNumber == 1).ToArray();
        Pick(one[0], one[1]);
        Assert.True(one.All(c => c.IsBinGoBool));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CardGame_AudioButtonMutesDuringPreviewAndPlayOnly()
    {
        BuildCardGame(2, 60);
        AudioSource[] all = { game.noAnsAudio, game.yesAnsAudio, game.WinAudio, game.backgroudAudio, game.Touch_Sound };
        Vector3 button = Centre(game.AudioGUI);

        // Before the preview, a click on the audio button must change neither the texture nor any
        // source.
        Click(button);   // before the preview: ignored
        Assert.Same(game.AudioTexture[0], game.AudioGUI.texture);
        Assert.DoesNotContain(all, s => s.mute);

        Preview();
        // During play, one click mutes all five sources and swaps to the muted texture. The mute
        // must hold over the following frames.
        Click(button);
        Assert.Same(game.AudioTexture[1], game.AudioGUI.texture);
        Assert.True(all.All(s => s.mute));
        Frames(5);
        Assert.True(all.All(s => s.mute));

        // A second click undoes the mute.
        Click(button);
        Assert.Same(game.AudioTexture[0], game.AudioGUI.texture);
        Assert.DoesNotContain(all, s => s.mute);
        Assert.Empty(Host.Errors);
    }
}
