/*
 * Wraps saved progress, login streaks, ball stock and volume in PlayerPrefs keys. Ball and login
 * times use a clock anchored once to the system time and then advanced by
 * Time.realtimeSinceStartup. Changing the ball stock also calls PlayerData.UpdateBall.
 */
using System;
using UnityEngine;

public class ConfigControl : SingletonMono<ConfigControl>
{
    public static event Action eventUpdateRate;

    private const int max_ball = 5;
    private const long ball_ticks = 300 * TimeSpan.TicksPerSecond;
    private DateTime starttime;

    private DateTime Now
    {
        get
        {
            // The anchor is taken on the first read, so later reads move only with
            // realtimeSinceStartup.
            if (starttime == default(DateTime))
                starttime = DateTime.Now.AddSeconds(-Time.realtimeSinceStartup);
            return starttime.AddSeconds(Time.realtimeSinceStartup);
        }
    }

    public int GetPassNum(GameType type, LevelConfigType set)
    {
        return PlayerPrefs.GetInt($"key_pass_{type}_{set}");
    }

    public void SetPassNum(GameType type, LevelConfigType set, int level)
    {
        // Progress only rises: a lower level leaves the stored value alone.
        if (level > GetPassNum(type, set))
            PlayerPrefs.SetInt($"key_pass_{type}_{set}", level);
    }

    public int GetLevelFinish()
    {
        return PlayerPrefs.GetInt("key_level_finish");
    }

    public void AddLevelFinish()
    {
        PlayerPrefs.SetInt("key_level_finish", GetLevelFinish() + 1);
    }

    public int GetLoginTimeInterval()
    {
        string time = PlayerPrefs.GetString("key_login_time");
        if (time == string.Empty)
            return 0;
        return (Now.Date - DateTime.Parse(time)).Days;
    }

    public void SaveLoginTime()
    {
        int interval = GetLoginTimeInterval();
        int days = GetLoginTimeContinuousForAD();
        // If the last save was yesterday, the streak grows, say 3 to 4. Any other gap, or no
        // streak yet, resets it to 1. The same day keeps it as it is.
        if (interval == 1)
            days++;
        else if (interval != 0 || days == 0)
            days = 1;
        PlayerPrefs.SetInt("key_login_days", days);
        PlayerPrefs.SetString("key_login_time", Now.Date.ToString("yyyy-MM-dd"));
    }

    public int GetLoginTimeContinuousForAD()
    {
        return PlayerPrefs.GetInt("key_login_days");
    }

    public int GetBallNum()
    {
        return PlayerPrefs.GetInt("key_ball_num", 3);
    }

    public void AddBall(int num)
    {
        PlayerPrefs.SetInt("key_ball_num", GetBallNum() + num);
        PlayerData.UpdateBall();
    }

    public void SubBall()
    {
        AddBall(-1);
    }

    public void UpdateBallByTime()
    {
        long now = Now.Ticks;
        int num = GetBallNum();
        // At or above five balls, or with no stamp yet, the stamp just moves to now, so no time is
        // banked.
        if (num >= max_ball || !PlayerPrefs.HasKey("key_ball_time"))
        {
            PlayerPrefs.SetString("key_ball_time", now.ToString());
            return;
        }
        long last = long.Parse(PlayerPrefs.GetString("key_ball_time"));
        // One ball per 300 seconds, capped at the room left. With 2 balls and 700 seconds elapsed,
        // 2 are added and the stamp moves to last plus 600, keeping 100 seconds of progress. When
        // the refill reaches 5, the stamp becomes now.
        int add = (int)Math.Min((now - last) / ball_ticks, max_ball - num);
        if (add > 0)
        {
            PlayerPrefs.SetString("key_ball_time", (num + add < max_ball ? last + add * ball_ticks : now).ToString());
            AddBall(add);
        }
    }

    public float GetVolume()
    {
        return PlayerPrefs.GetFloat("key_volume", 1);
    }

    public bool GetGotoMarket()
    {
        return InlandSdkTools.instance.ShowState("gotomarket");
    }
}
