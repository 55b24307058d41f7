/*
 * Drives the game through Game.Start, Engine.Run and Engine.Step, Scene.Show and the Game.Count
 * log counter to check what happens at startup. It covers the home screen, music and first-open
 * flag, timed interstitials and how their interval depends on first versus later starts and the
 * login streak, the login award, ball refilling, escape-to-quit and the rate and share switches.
 * Most tests seed PlayerPrefs through the callback given to Game.Start. The last test checks the
 * geometry and UVs that CircleMake builds.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    /// <summary>
    /// Gives the date n days before today in yyyy-MM-dd form, the form the tests store under
    /// key_login_time; Days(0) is today.
    /// </summary>
    static string Days(int n) => DateTime.Now.Date.AddDays(-n).ToString("yyyy-MM-dd");

    /// <summary>
    /// Brackets the expected firing time: it runs one second short and checks nothing new fired,
    /// then runs two more seconds and checks one more showing. For example, 120 means none at 119 s
    /// and one by 121 s; before carries earlier showings because the count is cumulative.
    /// </summary>
    static void TimedInterstitialAfter(float seconds, int before = 0)
    {
        Engine.Run(seconds - 1);
        Assert.Equal(before, Game.Count("SDK ShowInterstitial timing"));
        Engine.Run(2);
        Assert.Equal(before + 1, Game.Count("SDK ShowInterstitial timing"));
    }

    [Fact]
    public void FirstStartShowsHomePlaysMusicAndTimesInterstitials()
    {
        Game.Start();
        Assert.StartsWith("== HomePanel", Scene.Show());
        Assert.Equal(1, Game.Count("[sound] play Armor"));
        Assert.True(PlayerPrefs.HasKey("key_FirstOpen"));
        // The first-start interval is 120 s, so the first interstitial comes at 120 s.
        TimedInterstitialAfter(120);
        // This call runs 117 s and then 2 s, ending at 240 s total, so the second interstitial is
        // expected 120 s after the first.
        TimedInterstitialAfter(118, 1);
        // With the classic game panel open, another 120 s must add no timed interstitial.
        UIPanelManager.instance.OpenPanel(PanelName.GamePanel, GameType.CLASSIC, LevelConfigType.Normal, 1);
        Engine.Run(120);
        Assert.Equal(2, Game.Count("SDK ShowInterstitial timing"));
    }

    [Fact]
    public void LaterStartWaitsThreeHundredSecondsMoreAndKeepsBalls()
    {
        // A shared prefs file lets the second Game.Start read what the first one saved.
        string file = Path.GetTempFileName();
        Game.Start(prefs: file);
        // The start count appears to be 3, so taking two away leaves 1 to survive the restart.
        ConfigControl.instance.AddBall(-2);
        Game.Start(prefs: file);
        Assert.Equal(1, ConfigControl.instance.GetBallNum());
        // On a later start the first interstitial waits 420 s, which is 300 s more than on the
        // first start.
        TimedInterstitialAfter(420);
        File.Delete(file);
    }

    [Fact]
    public void StartThreeDaysAwayOpensLoginAwardThatGivesBalls()
    {
        // A three-day gap opens the award panel, and claiming it leaves 6 balls; gaps of 2 and 0
        // days open nothing.
        Game.Start(() => PlayerPrefs.SetString("key_login_time", Days(3)));
        string screen = Scene.Show();
        Assert.Contains("== AwardPanel", screen);
        Assert.Contains(LanguageManager.instance.GetTextById("40"), screen);
        Assert.Contains(LanguageManager.instance.GetTextById("39"), screen);
        Game.Click("AwardPanel/btn_get");
        Assert.Equal(6, ConfigControl.instance.GetBallNum());
        Assert.False(UIPanelManager.instance.PanelIsOpen(PanelName.AwardPanel));

        Game.Start(() => PlayerPrefs.SetString("key_login_time", Days(2)));
        Assert.False(UIPanelManager.instance.PanelIsOpen(PanelName.AwardPanel));
        Game.Start(() => PlayerPrefs.SetString("key_login_time", Days(0)));
        Assert.False(UIPanelManager.instance.PanelIsOpen(PanelName.AwardPanel));
    }

    /// <summary>
    /// A one-day gap extends the streak (3 becomes 4), a same-day start keeps it, a two-day gap
    /// resets it to 1, and no saved login time also gives 1.
    /// </summary>
    [Theory]
    [InlineData(1, 3, 4)]
    [InlineData(0, 3, 3)]
    [InlineData(2, 5, 1)]
    [InlineData(-1, 0, 1)]
    public void LoginStreakFollowsTheDaysBetweenStarts(int daysago, int streak, int expected)
    {
        Game.Start(() =>
        {
            if (daysago >= 0)
                PlayerPrefs.SetString("key_login_time", Days(daysago));
            PlayerPrefs.SetInt("key_login_days", streak);
        });
        Assert.Equal(expected, ConfigControl.instance.GetLoginTimeContinuousForAD());
    }

    [Fact]
    public void StreakPastThreeDaysDoublesTheAdInterval()
    {
        // The streak becomes 4 here, and the first interstitial moves to 240 s, twice the 120 s
        // first-start interval.
        Game.Start(() =>
        {
            PlayerPrefs.SetString("key_login_time", Days(1));
            PlayerPrefs.SetInt("key_login_days", 3);
        });
        TimedInterstitialAfter(240);
    }

    [Fact]
    public void BallsRefillEachIntervalBelowTheCapCountingClosedTime()
    {
        // A last refill 301 s ago means one ball is due at once: 1 becomes 2 after one frame, and
        // 3 after another 300 s. A further 1200 s would add four balls, but the count stops at the
        // cap of 5.
        Game.Start(() =>
        {
            PlayerPrefs.SetInt("key_ball_num", 1);
            PlayerPrefs.SetString("key_ball_time", DateTime.Now.AddSeconds(-301).Ticks.ToString());
        });
        Engine.Run(1);
        Assert.Equal(2, ConfigControl.instance.GetBallNum());
        Engine.Run(300);
        Assert.Equal(3, ConfigControl.instance.GetBallNum());
        Engine.Run(1200);
        Assert.Equal(5, ConfigControl.instance.GetBallNum());
    }

    [Fact]
    public void EscapeOnHomeQuitsThroughTheSdkButNotFromModeView()
    {
        // Play switches the home animator to the mode view and opens ChoosePanel. Escape there
        // must not quit; after going back, escape quits.
        Game.Start();
        Game.Click("HomePanel/btn_play");
        Assert.Equal("to_gamemode", Scene.Find("HomePanel/animator_home").GetComponent<Animator>().state);
        Assert.True(UIPanelManager.instance.PanelIsOpen(PanelName.ChoosePanel));
        Input.PressKey(KeyCode.Escape);
        Engine.Step();
        Assert.False(Engine.quit);
        Game.Click("ChoosePanel/btn_back");
        Input.PressKey(KeyCode.Escape);
        Engine.Step();
        Assert.True(Engine.quit);
    }

    [Theory]
    [InlineData(true, true, "[obj_rate]", "obj_share")]
    [InlineData(false, true, "obj_share", "[obj_rate]")]
    [InlineData(false, false, null, "obj_share")]
    public void RateShowsWithMarketSwitchElseShareBySwitch(bool market, bool share, string shown, string hidden)
    {
        // Market on shows rate and hides share; market off shows share only if its switch is on,
        // and with both off share stays hidden.
        Game.Start(() =>
        {
            InlandSdkTools.instance.SetState("gotomarket", market);
            InlandSdkTools.instance.SetState("share", share);
        });
        string screen = Scene.Show();
        if (shown != null)
            Assert.Contains(shown, screen);
        Assert.DoesNotContain(hidden, screen);
    }

    [Fact]
    public void CircleMakeBuildsTheRingSectorItsCommentsDescribe()
    {
        // Each step of the arc adds an outer and an inner vertex. 32 vertices is 16 pairs, giving
        // 15 quads of 6 indices each, 90 in all. Vertex 0 is outer at y 100, vertex 1 is inner at
        // y 50, and vertex 30 is outer at x 100. The UVs equal position / (2 × Radius) + 0.5, so
        // 100 maps to 1, 50 to 0.75, and 0 to 0.5.
        Mesh m = CircleMake.CreateMesh(new SectorData { Radius = 100, innerRadius = 50, angleDegree = 92 });
        Assert.Equal(32, m.vertices.Length);
        Assert.Equal(100, m.vertices[0].y, 3);
        Assert.Equal(50, m.vertices[1].y, 3);
        Assert.Equal(100, m.vertices[30].x, 3);
        Assert.Equal(new[] { 0, 3, 1, 2, 3, 0 }, m.triangles[..6]);
        Assert.Equal(90, m.triangles.Length);
        Assert.Equal(1, m.uv[0].y, 3);
        Assert.Equal(0.75f, m.uv[1].y, 3);
        Assert.Equal(1, m.uv[30].x, 3);
        Assert.Equal(0.5f, m.uv[30].y, 3);
    }
}
