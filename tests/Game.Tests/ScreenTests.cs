/*
 * Checks the intro movie, the screen-fitting components and the small test scene. Each test sets a
 * resolution, builds a scene with Host.Build, runs frames and compares the resulting insets,
 * offsets and scales with numbers worked out by hand. Cam gives an orthographic size of 5, so the
 * camera always sees 10 units high, and SpriteOf gives sprites of a known size in units. Together
 * they make every expected scale follow from the screen's aspect ratio alone.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 5-7: the intro movie, screen fitting and the test scene.</summary>
public class ScreenTests : SceneTest
{
    /// <summary>
    /// The expected scales are written to four decimals, for example 8.8889 for 80/9, so an exact
    /// comparison would fail; a gap under 0.001 counts as equal.
    /// </summary>
    static bool Near(Vector3 a, Vector3 b) => (a - b).magnitude < 0.001f;

    // A sprite of w x h units (100 pixels per unit).
    static SpriteRenderer SpriteOf(string name, float w, float h)
    {
        var r = Add<SpriteRenderer>(name);
        // A texture of w*100 by h*100 pixels with a centre pivot at 100 pixels per unit gives
        // bounds of exactly w by h units. A 2 x 1 sprite is therefore 200 x 100 pixels.
        r.sprite = Sprite.Create(new Texture2D((int)(w * 100), (int)(h * 100)), new Rect(0, 0, w * 100, h * 100), new Vector2(0.5f, 0.5f), 100);
        return r;
    }

    static Camera Cam()
    {
        var c = Add<Camera>("Camera");
        c.orthographicSize = 5;
        return c;
    }

    [Fact]
    public void Screen_IntroMovie_PlaysThenFadesTheOverlayAndSwitchesOff_ViewStretchesToCamera()
    {
        Screen.SetResolution(1280, 720, true);
        StartAnimation s = null;
        GameObject intro = null, play = null;
        GUITexture black = null;
        Host.Build(() =>
        {
            intro = new GameObject("StartAnimation");
            play = new GameObject("PlayScence");
            play.SetActive(false);
            black = Add<GUITexture>("Black");
            black.transform.localScale = Vector3.zero;
            black.pixelInset = new Rect(0, 0, 1024, 768);
            black.color = Color.black;
            black.enabled = false;
            s = Add<StartAnimation>("Intro");
            s.cam = Cam();
            s.StartAnimationObj = intro;
            s.PlayScenceObj = play;
            s.Scenceblack = black;
            s.fadespeed = 0.5f;
            s.FullView = SpriteOf("FullView", 2, 1);
            s.Moviepos = new GameObject("Moviepos");
        });
        // After these frames the black overlay's inset already covers the whole 1280 x 720 screen,
        // while the play scene is still off.
        Frames(10);   // the movie (blocking on a handheld), then one second
        Assert.Contains("Handheld.PlayFullScreenMovie(androidwalkerMovie.mp4)", Host.Logs);
        Assert.Equal(new Rect(0, 0, 1280, 720), black.pixelInset);
        Assert.False(play.activeSelf);
        Frames(1);
        Assert.True(black.enabled);
        // Ten frames of 0.1 s at fadespeed 0.5 give an alpha of about 0.5, so the range allows for
        // a frame either way.
        Frames(10);   // one second at 0.5 per second
        Assert.InRange(black.color.a, 0.45f, 0.55f);
        Assert.True(play.activeSelf);
        Assert.True(intro.activeSelf);
        // Twelve more frames switch the intro object off.
        Frames(12);
        Assert.False(intro.activeSelf);

        s.view();   // engine call
        // Size 5 at 1280x720 sees 17.78 x 10 units; the sprite is 2 x 1.
        Assert.True(Near(new Vector3(8.8889f, 10, 1), s.FullView.transform.localScale));
        // Moviepos has no sprite, but it ends with the same scale as FullView.
        Assert.True(Near(new Vector3(8.8889f, 10, 1), s.Moviepos.transform.localScale));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Screen_Fitting_ScalesGuiInsetsTextAndFontsAndStretchesSprites()
    {
        // These factors are 1280/1024 and 720/768. Horizontal values are multiplied by the first
        // and vertical values by the second.
        Screen.SetResolution(1280, 720, true);   // factors 1.25 and 0.9375
        GUITexture tex = null;
        GUIText text = null;
        SpriteRenderer bg = null, frame = null;
        GameObject follower = null;
        Host.Build(() =>
        {
            var cam = Cam();
            tex = Add<GUITexture>("Button");
            tex.pixelInset = new Rect(100, 50, 200, 100);
            text = Add<GUIText>("Label");
            text.pixelOffset = new Vector2(40, 80);
            text.fontSize = 20;
            var gp = Add<GUIPosition>("GUIPosition");
            gp.AllGUI = new[] { tex };
            gp.AllText = new[] { text };
            bg = SpriteOf("Background", 2, 2);
            follower = new GameObject("Follower");
            var ng = Add<NewGUIPosition>("NewGUIPosition");
            ng.GUI2D = new[] { bg };
            ng.Obj2D = new[] { follower };
            ng.This_Cameras = cam;
            frame = SpriteOf("Frame", 4, 1);
            var og = Add<ObjectGUIPosition>("ObjectGUIPosition");
            og.GUI2D = new[] { frame };
            og.Obj2D = new GameObject[0];
            og.Cameras = cam;
        });
        Frames(2);
        // The inset x and width grow by 1.25 (100 to 125, 200 to 250), and y and height by 0.9375
        // (50 to 46.875, 100 to 93.75).
        Assert.Equal(new Rect(125, 46.875f, 250, 93.75f), tex.pixelInset);
        Assert.True(text.pixelOffset == new Vector2(50, 75));
        Assert.Equal(21, text.fontSize);
        // The view is 17.78 x 10 units.
        Assert.True(Near(new Vector3(8.8889f, 5, 1), bg.transform.localScale));
        Assert.True(Near(new Vector3(8.8889f, 5, 1), follower.transform.localScale));
        // The 4 x 1 frame gets 17.78/4 by 10/1.
        Assert.True(Near(new Vector3(4.4444f, 10, 1), frame.transform.localScale));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Screen_NewGUIPosition2_ScalesEverySceneTextOnceAndItsInsetsAndSprites()
    {
        // These factors are 2048/1024 and 576/768.
        Screen.SetResolution(2048, 576, true);   // factors 2 and 0.75
        GUITexture tex = null;
        GUIText listed = null, unlisted = null;
        SpriteRenderer bg = null;
        Host.Build(() =>
        {
            tex = Add<GUITexture>("Button");
            tex.pixelInset = new Rect(100, 40, 200, 80);
            listed = Add<GUIText>("Listed");
            listed.pixelOffset = new Vector2(10, 20);
            unlisted = Add<GUIText>("Unlisted");
            unlisted.pixelOffset = new Vector2(30, 40);
            bg = SpriteOf("Background", 2, 2);
            var ng = Add<NewGUIPosition2>("NewGUIPosition2");
            ng.AllGUI = new[] { tex };
            ng.AllText = new[] { listed };
            ng.GUI2D = new[] { bg };
            ng.Obj2D = new GameObject[0];
            ng.Cameras = Cam();
        });
        Frames(2);
        Assert.Equal(new Rect(200, 30, 400, 60), tex.pixelInset);
        Assert.True(listed.pixelOffset == new Vector2(20, 15));
        // The unlisted text is scaled as well. The listed one is scaled only once, even though it
        // also appears in AllText: 10 x 2 = 20 and 20 x 0.75 = 15.
        Assert.True(unlisted.pixelOffset == new Vector2(60, 30));
        // The view is 10 units high and 10 x 2048/576 = 35.56 units wide, so the 2 x 2 sprite gets
        // 17.78 by 5.
        Assert.True(Near(new Vector3(17.7778f, 5, 1), bg.transform.localScale));   // 35.56 x 10 units
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Screen_TestScene_MenuSpawnsACard_EndButtonBringsTheCameraBack()
    {
        // IsEnds is static, so it is set before the scene is built.
        Test3.IsEnds = false;
        GameObject sceneCam = null, menu = null;
        var card = Host.Prefab("Card");
        card.AddComponent<Test1>();
        var end = new GameObject("End");
        end.transform.parent = card.transform;
        end.transform.localScale = Vector3.zero;
        var endBtn = end.AddComponent<GUITexture>();
        endBtn.pixelInset = new Rect(900, 20, 100, 60);
        card.AddComponent<Test3>().testEnd = endBtn;
        Host.Build(() =>
        {
            sceneCam = Cam().gameObject;
            sceneCam.name = "ScenceCamera";
            var btn = Add<GUITexture>("TestMenu");
            btn.transform.localScale = Vector3.zero;
            btn.pixelInset = new Rect(400, 300, 200, 100);
            menu = btn.gameObject;
            var t2 = menu.AddComponent<Test2>();
            t2.testMenu = btn;
            t2.CArdObj = card;
            t2.CardPosition = new GameObject("CardPosition").transform;
            t2.CardPosition.position = new Vector3(3, 1, 0);
        });
        Frames(1);
        // This point falls inside the TestMenu inset, which spans 400 to 600 and 300 to 400.
        Click(new Vector3(500, 350, 0));
        var spawned = GameObject.Find("Card(Clone)");
        Assert.NotNull(spawned);
        Assert.False(menu.activeSelf);
        Assert.False(sceneCam.activeSelf);
        Assert.True(Near(Vector3.zero, spawned.transform.position));
        // Two more frames leave the menu hidden and exactly one Test1 in the scene, so no second
        // card is spawned.
        Frames(2);
        Assert.False(menu.activeSelf);
        Assert.Single(Object.FindObjectsOfType(typeof(Test1)));

        // This point falls inside the End inset on the spawned card, which spans 900 to 1000 and
        // 20 to 80.
        Click(new Vector3(950, 50, 0));
        Assert.True(sceneCam.activeSelf);
        Assert.True(spawned == null);
        Assert.Empty(Host.Errors);
    }
}
