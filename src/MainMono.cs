/*
 * Startup script that initializes ads and purchases, opens the first panel and offers a reward
 * after a long absence. It then records the login time, starts music and schedules repeating timed
 * interstitials. Its Update drives the Scheduler every frame, so Scheduler timers such as the
 * banner cycle only advance while this object runs. A coroutine calls UpdateBallByTime once per
 * realtime second.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class MainMono : MonoBehaviour
{
    public PanelName FirstPanel = PanelName.HomePanel;
    private string soundname = "Armor";
    private string key_FirstOpen = "key_FirstOpen";
    private void Start()
    {
        GameADManager.instance.Initialize();

        PurchaserManager.instance.Initialize();

        UIPanelManager.instance.OpenPanel(FirstPanel);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Walks all 4 game types and 2 level config types; the results are not used.
        for (int i = 0; i < 4; i++)
        {
            GameType temptype = (GameType)i;
            for (int j = 0; j < 2; j++)
            {
                LevelConfigType levelconfigtemp = (LevelConfigType)j;
                ConfigControl.instance.GetPassNum(temptype, levelconfigtemp);
            }
        }
        //登录奖励，次日登录间隔为1，3日以上为大于等于3
        if (ConfigControl.instance.GetLoginTimeInterval() >= 3)
        {
            UIPanelManager.instance.OpenPanel(PanelName.AwardPanel, string.Empty, LanguageManager.instance.GetTextById("40"), LanguageManager.instance.GetTextById("39"), AwardType.LoginInterval);
        }
        // Saved after the interval check so that the check sees the previous login.
        ConfigControl.instance.SaveLoginTime();
        Application.targetFrameRate = 60;

        ConfigControl.instance.GetBallNum();

        SoundManager.instance.PlayMusic(soundname);
        // On the very first launch the first timed interstitial comes after openAdTime (120 or 240
        // s); on later launches it waits 300 s longer, for example 420 s.
        if (PlayerPrefs.HasKey(key_FirstOpen))
        {
            Invoke("OpenAds", openAdTime+300);
        }
        else
        {
            Invoke("OpenAds", openAdTime);
            PlayerPrefs.SetInt(key_FirstOpen, 1);
        }
        // Loads the ColorData prefab and creates it under the /Main object 0.2 s after start.
        Invoke("CreateColorData", 0.2f);
        StartCoroutine(UpdateBallTime());
    }

    private void Update()
    {
        Scheduler.Instance.Update();
    }

    private void CreateColorData()
    {
        GameObject tempobj = Resources.Load<GameObject>("Prefab/ColorData");
        AppConst.CreateObject(GameObject.Find("/Main").transform, tempobj);
    }

    [ContextMenu("ClearData")]
    public void ClearData()
    {
        PlayerPrefs.DeleteAll();
    }


    [ContextMenu("AddBall")]
    public void AddBall()
    {
        ConfigControl.instance.AddBall(3);
    }

    private void OnApplicationPause(bool pause)
    {
        // Waits 0.5 s after the app resumes before checking the market flag.
        if (!pause)
            Invoke("IsGotoMarket",0.5f);
    }
    /// <summary>
    /// 暂停唤醒后，判断是否跳转到市场
    /// </summary>
    private void IsGotoMarket()
    {
        if(InlandSdkTools.instance.IsGotoMarket)
        {
            // Clears the flag before showing the tip, so the tip shows once per trip to the
            // market.
            InlandSdkTools.instance.IsGotoMarket = false;
            UIPanelManager.instance.OpenTipPanel(UITips.TipsType.Ok, null, LanguageManager.instance.GetTextById("30"), string.Empty);
        }
    }
    private void OpenAds()
    {
        // The interstitial is skipped while the game panel is open, but it is always rescheduled,
        // so the cycle never stops.
        if (!UIPanelManager.instance.PanelIsOpen(PanelName.GamePanel))
            GameADManager.instance.ShowInterstitial(InterstitialAdType.timing.ToString());
        Invoke("OpenAds", openAdTime);
    }
    /// <summary>
    /// 240 s once the continuous-login count for ads exceeds 3, otherwise 120 s; it is read again
    /// on each reschedule.
    /// </summary>
    private int openAdTime
    {
        get
        {
            if (ConfigControl.instance.GetLoginTimeContinuousForAD()> 3)
            {
                return 240;
            }
            return 120;
        }
    }


    IEnumerator UpdateBallTime()
    {
        while (true)
        {
            yield return new WaitForSecondsRealtime(1);
            ConfigControl.instance.UpdateBallByTime();
        }
    }
}
