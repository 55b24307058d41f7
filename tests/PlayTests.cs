/*
 * Plays levels end to end on the stub engine and checks what the scene, player prefs and captured
 * log show. Play starts a game with a ball count, opens a level and waits 0.6 s, and Ring, Arcs,
 * Text and Shown read the panel by path. Speed measures a turn rate over one engine step. Aim uses
 * those rates to wait until a tap sends the ball onto a chosen arc, and Shoot then waits two
 * seconds for the outcome. Every test begins with Game.Start, which resets the engine and the
 * prefs.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityExtension;
using Xunit;

public class PlayTests
{
    /// <summary>
    /// key_guide is set before the scene is built because, as the guide test shows, without it the
    /// clock stays at 00:00 until the guide is clicked; balls is the count that continue spends, 3
    /// unless a test passes another.
    /// </summary>
    static void Play(GameType type, int lv, int balls = 3)
    {
        Game.Start(() =>
        {
            PlayerPrefs.SetInt("key_guide", 1);
            PlayerPrefs.SetInt("key_ball_num", balls);
        });
        UIPanelManager.instance.OpenPanel(PanelName.GamePanel, type, LevelConfigType.Normal, lv);
        Engine.Run(0.6f);
    }

    static Transform Ring(int i) => Scene.Find("GamePanel/circle/circle_" + i).transform;

    /// <summary>
    /// includeInactive keeps broken, hidden arcs in the list so index j stays fixed; a ring not yet
    /// opened gives an empty array, as the termination test checks.
    /// </summary>
    static ArcItem[] Arcs(int i) => Ring(i).GetComponentsInChildren<ArcItem>(true).Where(a => a.circleitem != null).ToArray();

    /// <summary>
    /// Signed turn from a to b folded into -180 to 180, e.g. a 350 and b 10 give (10 - 350 + 540) %
    /// 360 - 180 = 20; it needs b - a of at least -540, since C#'s % keeps a negative sign.
    /// </summary>
    static float Delta(float a, float b) => (b - a + 540) % 360 - 180;

    /// <summary>
    /// Each call moves the game on by exactly one step, so the rate is in degrees per second,
    /// positive when z grows.
    /// </summary>
    static float Speed(Transform t)
    {
        float a = t.eulerAngles.z;
        Engine.Step();
        return Delta(a, t.eulerAngles.z) / Engine.FrameTime;
    }

    static string Text(string path) => Scene.Find(path).GetComponent<Text>().text;

    static bool Shown(string path) => Scene.Find(path) != null;

    // Taps so that the ball meets the middle of arc j on ring i and returns its flight time: the ball flies
    // 500 px/s from y -700, or in ROUND from the player ball 305 px below the centre that turns with ring 5,
    // and meets the ring at its outer radius while the ring turns on at its speed.
    static float Aim(int i, int j)
    {
        Transform ring = Ring(i), gun = Ring(5);
        bool round = PlayerControl.Instance.obj_palyerRound.activeSelf;
        // Both rates are taken before any angle is read, so the angles below are those after
        // Speed's steps; the player ring's rate counts only in ROUND, where the ball turns with
        // it.
        float sr = Speed(ring), sg = round ? Speed(gun) : 0;
        ArcItem[] arcs = Arcs(i);
        // Flight time in seconds, e.g. outside ROUND with an outer radius of 170: (900 - 170 - 15)
        // / 500 = 1.43.
        float f = ((round ? 305 : 900) - arcs[j].GetComponent<PolygonCollider2D>().points[0].magnitude - 15) / 500;
        // 180 / arcs.Length is half of an equal share of the circle, 45 with four arcs, and sr * f
        // leads the target by what the ring turns while the ball flies.
        float x = 270 + (round ? gun.eulerAngles.z : 0) - ring.eulerAngles.z - arcs[j].baseEulerAngles.z - 180f / arcs.Length - sr * f;
        // The gap closes at sr - sg and repeats every 360 / |sr - sg| s; with sr 60 and sg 0, x =
        // -90 gives w = -1.5, so the wait is -1.5 + 6 = 4.5 s.
        float turn = 360 / Math.Abs(sr - sg), w = x / (sr - sg) % turn;
        Engine.Run(w < 0 ? w + turn : w);
        Scene.Tap();
        return f;
    }

    static void Shoot(int i, int j)
    {
        Aim(i, j);
        Engine.Run(2);
    }

    /// <summary>
    /// Only the part after the colon is read, so minutes are ignored.
    /// </summary>
    static int Secs() => int.Parse(Text("GamePanel/text_time").Split(':')[1]);

    /// <summary>
    /// With CLASSIC Normal level 1 passed, the list should show level 1 passed, level 2 open and
    /// level 3 locked and unclickable, hard level 1 open and hard level 2 locked; two backs lead to
    /// modes and then home.
    /// </summary>
    [Fact]
    public void ChooseListsBothSetsByPassNumOpensOnlyOpenLevelsAndGoesBack()
    {
        Game.Start(() => PlayerPrefs.SetInt("key_pass_CLASSIC_Normal", 1));
        Animator home = Scene.Find("HomePanel/animator_home").GetComponent<Animator>();
        Game.Click("HomePanel/btn_play");
        Game.Click("ChoosePanel/mode/btn_CLASSIC");
        Assert.Equal("to_level", home.state);
        string s = Scene.Show();
        Assert.Contains("level/text_type: CLASSIC", s);
        Assert.Contains("  level/normal/level1/obj_pass\n", s);
        Assert.Contains("  [level/normal/level2]\n", s);
        Assert.Contains("  [level/normal/level3] (off)\n", s);
        Assert.Contains("  level/normal/level3/obj_lock\n", s);
        Assert.Contains("  [level/hard/level1]\n", s);
        Assert.Contains("  level/hard/level2/obj_lock\n", s);
        Assert.DoesNotContain("level/normal/level2/obj_", s);
        Assert.False(Scene.Click("ChoosePanel/level/normal/level3"));
        Game.Click("ChoosePanel/btn_back");
        Assert.Equal("to_gamemode", home.state);
        Assert.True(Shown("ChoosePanel/mode/btn_ROUND"));
        Game.Click("ChoosePanel/btn_back");
        Assert.Equal("to_home", home.state);
        Assert.False(UIPanelManager.instance.PanelIsOpen(PanelName.ChoosePanel));
        Game.Click("HomePanel/btn_play");
        Game.Click("ChoosePanel/mode/btn_CLASSIC");
        Game.Click("ChoosePanel/level/normal/level2");
        Assert.False(UIPanelManager.instance.PanelIsOpen(PanelName.ChoosePanel));
        Assert.Equal("Level 2", Text("GamePanel/title/titleitem/text_name"));
    }

    /// <summary>
    /// Opened without Play, so key_guide is unset: the title slides from x above 100 to 0 within
    /// 0.6 s, and the clock holds at 00:00 until the guide is clicked; a later ROUND level shows no
    /// guide.
    /// </summary>
    [Fact]
    public void LevelStartBuildsRingsTakesLevelLooksAndShowsTheGuideOnce()
    {
        Game.Start();
        UIPanelManager.instance.OpenPanel(PanelName.GamePanel, GameType.CLASSIC, LevelConfigType.Normal, 3);
        Engine.Step();
        Transform title = Scene.Find("GamePanel/title/titleitem").transform;
        Assert.True(title.localPosition.x > 100);
        Engine.Run(0.6f);
        Assert.Equal(0, title.localPosition.x, 3);
        Assert.Equal("Level 3", Text("GamePanel/title/titleitem/text_name"));
        Assert.Equal(new[] { true, false, true }, Arcs(1).Select(a => a.arc_Light.gameObject.activeSelf));
        Assert.Equal(4, Arcs(2).Count(a => a.IsNeedHit()));
        Assert.Equal(Vector3.one, Ring(2).localScale);
        ColorData data = ColorData.instance;
        Assert.Equal(data.CenterColor[0], Scene.Find("GamePanel/circle/centeritem").GetComponent<Image>().color);
        Assert.Equal(data.CenterColor[0], Scene.Find("GamePanel/line").GetComponent<Image>().color);
        Assert.Equal(data.BoundayLight[0], Scene.Find("GamePanel/boundary_1/img_linebg").GetComponent<Image>().sprite);
        Assert.Equal(data.CenterColor[0].g, Scene.Find("GamePanel/boundary_0/img_light").GetComponent<Image>().color.g);
        Engine.Run(2);
        Assert.Equal("00:00", Text("GamePanel/text_time"));
        Game.Click("GamePanel/guide/btn_guide");
        Assert.True(PlayerPrefs.HasKey("key_guide"));
        Engine.Run(1.1f);
        Assert.Equal("00:01", Text("GamePanel/text_time"));
        UIPanelManager.instance.OpenPanel(PanelName.GamePanel, GameType.ROUND, LevelConfigType.Normal, 1);
        Engine.Run(0.6f);
        Assert.False(Shown("GamePanel/guide/btn_guide"));
    }

    /// <summary>
    /// Each row gives mode, level, the expected ring-count text and whether the rotate hint shows.
    /// </summary>
    [Theory]
    [InlineData(GameType.CLASSIC, 3, "", true)]
    [InlineData(GameType.CLASSIC, 1, "", false)]
    [InlineData(GameType.TERMINATION, 1, "", false)]
    [InlineData(GameType.TERMINATION, 3, "2", true)]
    [InlineData(GameType.EXPANSION, 2, "2", false)]
    [InlineData(GameType.ROUND, 2, "1", false)]
    public void RingCountShowsForExpandOrTerminationLevelsAboveOneRingAndRotateHintForVeer(GameType type, int lv, string count, bool rotate)
    {
        Play(type, lv);
        Assert.Equal(count, Text("GamePanel/circle/centeritem/text_circlenum"));
        Assert.Equal(rotate, Shown("GamePanel/circle/centeritem/obj_rotate"));
    }

    /// <summary>
    /// The first shot breaks lit arc 0 with one break sound and effect and leaves no ball in the
    /// spawn; the second at the same spot clears the level and raises the pass count to 2.
    /// </summary>
    [Fact]
    public void ClassicBallBreaksALitArcAndTheCentreClearsSavesAndLeadsOn()
    {
        Play(GameType.CLASSIC, 2);
        Shoot(1, 0);
        Assert.False(Arcs(1)[0].gameObject.activeSelf);
        Assert.Equal(1, Game.Count("[sound] break volume"));
        Assert.Equal(1, Game.Count("[sound] break_collision"));
        Assert.True(Shown("GamePanel/eff_break"));
        Assert.Empty(Scene.Find("GamePanel/player/spawn").GetComponentsInChildren<Ball>());
        Shoot(1, 0);
        Assert.Contains("success/text_success", Scene.Show());
        Assert.Equal(2, ConfigControl.instance.GetPassNum(GameType.CLASSIC, LevelConfigType.Normal));
        Assert.Equal(1, ConfigControl.instance.GetLevelFinish());
        Game.Click("GamePanel/circle/centeritem");
        Engine.Run(0.6f);
        Assert.Equal("Level 3", Text("GamePanel/title/titleitem/text_name"));
        Assert.Equal(4, Arcs(2).Count(a => a.gameObject.activeSelf));
        Game.Click("GamePanel/btn_home");
        Game.Click("HomePanel/btn_play");
        Game.Click("ChoosePanel/mode/btn_CLASSIC");
        string s = Scene.Show();
        Assert.Contains("level/normal/level2/obj_pass", s);
        Assert.Contains("  [level/normal/level3]\n", s);
    }

    /// <summary>
    /// hitnum 5, -1 and 1 give CanHit true, false, true; the arc asked for 5 takes two hits, the
    /// first keeping it and flipping ring 1 from 40 to -40 deg/s, the second breaking it and
    /// flipping back.
    /// </summary>
    [Fact]
    public void HitsClampToTwoALitArcComesBackOnceAndVeerFlipsTheRing()
    {
        Play(GameType.CLASSIC, 1);
        CircleControl.Instance.IniLevel(GameType.CLASSIC, new CircleData { id = "1", num = 1, veer = true, circles = new[] { null, new ArcData { hitnum = new[] { 5, -1, 1 }, speed = 40 } } });
        Engine.Run(0.5f);
        Assert.Equal(new[] { true, false, true }, Arcs(1).Select(a => a.CanHit));
        Shoot(1, 0);
        Assert.True(Arcs(1)[0].IsNeedHit() && Arcs(1)[0].gameObject.activeSelf);
        Assert.Equal(-40, Speed(Ring(1)), 1);
        Shoot(1, 0);
        Assert.False(Arcs(1)[0].gameObject.activeSelf);
        Assert.Equal(40, Speed(Ring(1)), 1);
        Assert.Equal(2, Game.Count("[sound] break volume"));
    }

    /// <summary>
    /// Aim returns the flight time, so times here count from contact: the boom shows at 0.3 s, the
    /// ball is still there at 1.9 s and gone by 2.1 s.
    /// </summary>
    [Fact]
    public void GreyArcFailsTheLevelAndKeepsTheBoomingBallTwoSeconds()
    {
        Play(GameType.CLASSIC, 2);
        Engine.Run(Aim(1, 3) + 0.3f);
        Assert.False(CircleControl.Instance.IsGamePlay());
        Assert.Contains("fail tip_fail_open", Scene.Show());
        Ball ball = Scene.Find("GamePanel/player/spawn").GetComponentInChildren<Ball>();
        Assert.True(ball.obj_boom_true[0].activeSelf);
        Engine.Run(1.6f);
        Assert.True(ball.gameObject.activeSelf);
        Engine.Run(0.2f);
        Assert.False(ball.gameObject.activeSelf);
    }

    /// <summary>
    /// Ring 1 stays empty until the sixth shot clears ring 2; it then opens with three arcs, the
    /// centre shrinks from 300 to 200 within 0.2 s and the ring count empties, and success waits
    /// for one more tap after ring 1.
    /// </summary>
    [Fact]
    public void TerminationOpensTheNextRingInwardWithASmallerCentreThenClears()
    {
        Play(GameType.TERMINATION, 2);
        ArcImage centre = Ring(0).GetComponentInChildren<ArcImage>();
        Assert.Equal(300, centre.rectTransform.sizeDelta.x);
        Assert.Empty(Arcs(1));
        foreach (int j in new[] { 0, 1, 1, 2, 3 })
            Shoot(2, j);
        Assert.Empty(Arcs(1));
        Assert.Equal("1", Text("GamePanel/circle/centeritem/text_circlenum"));
        Shoot(2, 3);
        Assert.Empty(Arcs(2));
        Assert.Equal(3, Arcs(1).Length);
        Engine.Run(0.2f);
        Assert.Equal(200, centre.rectTransform.sizeDelta.x);
        Assert.Equal("", Text("GamePanel/circle/centeritem/text_circlenum"));
        Shoot(1, 0);
        Shoot(1, 1);
        Assert.Equal(Vector3.zero, Ring(0).localScale);
        Assert.DoesNotContain("success", Scene.Show());
        Scene.Tap();
        Engine.Run(2);
        Assert.Contains("success/text_success", Scene.Show());
    }

    /// <summary>
    /// After ring 2's arcs are shot, a further tap plays the centre sound once; ring 2 then sits at
    /// radius 170 with a 340-wide circle, twice the radius, and ring 1 holds three arcs at radius
    /// 120.
    /// </summary>
    [Fact]
    public void ExpansionCentreOpensTheNextRingAsTheShownRingMovesOutThenClears()
    {
        Play(GameType.EXPANSION, 1);
        for (int j = 0; j < 3; j++)
            Shoot(2, j);
        Assert.Empty(Arcs(1));
        Scene.Tap();
        Engine.Run(2.5f);
        Assert.Equal(1, Game.Count("[sound] center"));
        Assert.Equal(170, Arcs(2)[0].GetComponent<PolygonCollider2D>().points[0].magnitude, 1);
        Assert.Equal(340, Arcs(2)[0].arc_Circle.rectTransform.sizeDelta.x);
        Assert.Equal(3, Arcs(1).Length);
        Assert.Equal(120, Arcs(1)[0].GetComponent<PolygonCollider2D>().points[0].magnitude, 1);
        Shoot(1, 0);
        Assert.DoesNotContain("success", Scene.Show());
        Shoot(1, 0);
        Assert.Contains("success/text_success", Scene.Show());
    }

    /// <summary>
    /// The ROUND ball turns at 60 deg/s and returns under home at local zero after each hit; on the
    /// next level the centre opens ring 1 with three arcs instead of ending it.
    /// </summary>
    [Fact]
    public void RoundBallCirclesGoesBackHomeAfterAHitAndTheCentreClearsOrOpensTheNextRing()
    {
        Play(GameType.ROUND, 1);
        GameObject ball = PlayerControl.Instance.obj_palyerRound;
        Assert.Equal(60, Speed(ball.transform), 1);
        Shoot(1, 0);
        Assert.Equal(1, Game.Count("[sound] break volume"));
        Assert.Equal("home", ball.transform.parent.name);
        Assert.Equal(Vector3.zero, ball.transform.localPosition);
        Shoot(1, 0);
        Assert.Contains("success/text_success", Scene.Show());
        Game.Click("GamePanel/circle/centeritem");
        Engine.Run(0.6f);
        Shoot(2, 0);
        Shoot(2, 0);
        Assert.Equal(1, Game.Count("[sound] center"));
        Assert.Equal(3, Arcs(1).Length);
        Assert.DoesNotContain("success", Scene.Show());
        Assert.Equal("home", ball.transform.parent.name);
    }

    /// <summary>
    /// Index 0 is left null and ring 5, with speed only, is the player ring; rings 4 to 1 hold one
    /// arc each and take two shots, and success shows only after ring 1.
    /// </summary>
    [Fact]
    public void RoundExpandPastFourRingsPlaysRingsFourToOneAndLeavesThePlayerRing()
    {
        Play(GameType.ROUND, 1);
        var data = new CircleData { id = "1", num = 5, expand = true, circles = new ArcData[6] };
        for (int i = 1; i < 5; i++)
            data.circles[i] = new ArcData { hitnum = new[] { 1 }, speed = 30 };
        data.circles[5] = new ArcData { speed = 60 };
        CircleControl.Instance.IniLevel(GameType.ROUND, data);
        Engine.Run(0.6f);
        Assert.Equal("3", Text("GamePanel/circle/centeritem/text_circlenum"));
        for (int i = 4; i > 0; i--)
        {
            Assert.Single(Arcs(i));
            Assert.DoesNotContain("success", Scene.Show());
            Shoot(i, 0);
            Shoot(i, 0);
        }
        Assert.Contains("success/text_success", Scene.Show());
        Assert.Empty(Arcs(5));
    }

    /// <summary>
    /// Held speed-up multiplies every rate by 1.5: 60 becomes 90 and -45 becomes -67.5; GameOver
    /// while held hides the button and puts ring 1 back at 60.
    /// </summary>
    [Fact]
    public void SpeedUpTurnsEveryRingHalfAgainWhileHeldUntilReleasedOrPlayStops()
    {
        Play(GameType.CLASSIC, 3);
        CircleControl c = CircleControl.Instance;
        c.OnClickedExpediteDown();
        Assert.Equal(90, Speed(Ring(1)), 1);
        Assert.Equal(-67.5, Speed(Ring(2)), 1);
        c.OnClilckedExpediteUp();
        Assert.Equal(60, Speed(Ring(1)), 1);
        c.OnClickedExpediteDown();
        c.GameOver();
        Assert.False(Shown("GamePanel/obj_expedite"));
        Assert.Equal(60, Speed(Ring(1)), 1);
    }

    /// <summary>
    /// The clock holds after the fail; continue spends one of three balls, restores the circle's
    /// scale of one and keeps arc 0 broken, and the clock gains one or two seconds over the next
    /// 1.1 s.
    /// </summary>
    [Fact]
    public void ContinueSpendsABallAndResumesWhereItStopped()
    {
        Play(GameType.CLASSIC, 2);
        Shoot(1, 0);
        Shoot(1, 3);
        int time = Secs();
        Engine.Run(1);
        Assert.Equal(time, Secs());
        Assert.Contains("fail/text_count: 3", Scene.Show());
        Game.Click("GamePanel/fail/btn_continue");
        Engine.Run(0.3f);
        Assert.Equal(2, ConfigControl.instance.GetBallNum());
        Assert.False(Shown("GamePanel/fail"));
        Assert.True(CircleControl.Instance.IsGamePlay());
        Assert.Equal(Vector3.one, Ring(1).parent.localScale);
        Assert.False(Arcs(1)[0].gameObject.activeSelf);
        Engine.Run(0.8f);
        Assert.InRange(Secs(), time + 1, time + 2);
    }

    /// <summary>
    /// The video continue asks first, plays the restart award video and spends no ball; a second
    /// fail offers no video, and restart brings back the clock, all four arcs and the video button.
    /// </summary>
    [Fact]
    public void AdContinueResumesOncePerLevelStartAndRestartPlaysFromTheStart()
    {
        Play(GameType.CLASSIC, 2);
        Shoot(1, 3);
        Game.Click("GamePanel/fail/btn_video");
        Assert.True(Shown("UITips/btn_cancle2"));
        Game.Click("UITips/btn_sure2");
        Assert.Equal(1, Game.Count("SDK ShowAwardVideo restart"));
        Assert.True(CircleControl.Instance.IsGamePlay());
        Assert.Equal(3, ConfigControl.instance.GetBallNum());
        Engine.Run(0.5f);
        Shoot(1, 3);
        Assert.False(Shown("GamePanel/fail/btn_video"));
        Engine.Run(5);
        Game.Click("GamePanel/fail/btn_restart");
        Engine.Run(0.6f);
        Assert.Equal("00:00", Text("GamePanel/text_time"));
        Assert.Equal(4, Arcs(1).Count(a => a.gameObject.activeSelf));
        Shoot(1, 3);
        Assert.True(Shown("GamePanel/fail/btn_video"));
    }

    /// <summary>
    /// With balls, continue shows 0.1 s after contact and restart is still hidden at 4.8 s but
    /// shown by 5.2 s, with one overgame interstitial; with no balls, restart and the interstitial
    /// come at once.
    /// </summary>
    [Theory]
    [InlineData(3)]
    [InlineData(0)]
    public void FailTurnsToRestartWithTheOvergameAdAfterTheCountdownOrAtOnceWithoutBalls(int balls)
    {
        Play(GameType.CLASSIC, 2, balls);
        Engine.Run(Aim(1, 3) + 0.1f);
        Assert.Equal(balls > 0, Shown("GamePanel/fail/btn_continue"));
        Engine.Run(4.7f);
        Assert.Equal(balls == 0, Shown("GamePanel/fail/btn_restart"));
        Assert.Equal(balls == 0 ? 1 : 0, Game.Count("SDK ShowInterstitial overgame"));
        Engine.Run(0.4f);
        Assert.True(Shown("GamePanel/fail/btn_restart"));
        Assert.False(Shown("GamePanel/fail/btn_continue"));
        Assert.Equal(1, Game.Count("SDK ShowInterstitial overgame"));
    }

    /// <summary>
    /// Two calls in the same frame spend one ball, 3 to 2, but a click after the next fail spends
    /// another.
    /// </summary>
    [Fact]
    public void ContinueTappedTwiceWithinASecondSpendsOneBall()
    {
        Play(GameType.CLASSIC, 2);
        Shoot(1, 3);
        GamePanel.instance.gameFail.OnClickedContinue();
        GamePanel.instance.gameFail.OnClickedContinue();
        Assert.Equal(2, ConfigControl.instance.GetBallNum());
        Shoot(1, 3);
        Game.Click("GamePanel/fail/btn_continue");
        Assert.Equal(1, ConfigControl.instance.GetBallNum());
    }

    /// <summary>
    /// Each button step is 1: one add takes the label and the fired ball's velocity.y to 6, and two
    /// subtracts take both to 4.
    /// </summary>
    [Fact]
    public void DebugSpeedButtonsStepTheBallSpeedAndLabel()
    {
        Play(GameType.CLASSIC, 1);
        Game.Click("GamePanel/speed/btn_add");
        Assert.Equal("6", Text("GamePanel/speed/text_speed"));
        Scene.Tap();
        Engine.Step();
        Assert.Equal(6, Scene.Find("GamePanel/player/spawn").GetComponentInChildren<Rigidbody2D>().velocity.y);
        Game.Click("GamePanel/speed/btn_subtract");
        Game.Click("GamePanel/speed/btn_subtract");
        Assert.Equal("4", Text("GamePanel/speed/text_speed"));
        Assert.Equal(4, PlayerControl.Instance.GetNomalBllSpeed());
    }

    /// <summary>
    /// The expected bands fit ((id - 1) % 20) / 5: 6 gives 5 / 5 = 1, 20 gives 19 / 5 = 3 and 23
    /// gives 2 / 5 = 0.
    /// </summary>
    [Theory]
    [InlineData(1, 0)]
    [InlineData(5, 0)]
    [InlineData(6, 1)]
    [InlineData(20, 3)]
    [InlineData(23, 0)]
    public void LevelColoursRepeatEveryTwentyLevelsInBandsOfFive(int id, int band)
    {
        Game.Start();
        Assert.Equal(band, ColorData.instance.GetColorIdx(id));
        Assert.Equal(ColorData.instance.CenterColor[band], ColorData.instance.GetCenterColorByLevelId(id));
    }
}
