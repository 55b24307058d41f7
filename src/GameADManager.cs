/*
 * Wraps an ad SDK singleton for banners, interstitials and rewarded videos. Every show call first
 * checks whether ads are included, and banners and interstitials are also blocked once the
 * player's total spend reaches the no-ad threshold. Rewarded videos go out through PlayAwardVideo
 * or ShowAwardVideo, and the SDK reports back by event name through ShowAwardVideoCallBack and
 * AwardVideoClose. A shop reward starts a 600-second cooldown that AwardADCountDown counts down
 * once per second after Initialize starts it. Banners cycle on Scheduler timers, 25 seconds shown
 * and 5 hidden, and each close reported through ADClose pushes the next showing further out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public enum InterstitialAdType
{
    start,
    overgame,
    timing,
    selectchange,
    picmsg,
    finishpic
}
public enum AwardAdType
{
    incentive,
    gift,
    success,
    fail,
    signin,
    start_game,
    no_ad,
    restart,
    choosefliter,
    chooselevel,
    shop,
    awardfirst,
    awardsecond,
    awardthird,
    doubleawardfirst,
    doubleawardsecond,
    doubleawardthird,
    refreshbutton,
    ball0,
    ball1,
    ball2,
    ball3,
    ball4,
    ball5,
    ball6,
    selectlevel,
    doublemonetary,
    ballnotenough
}

public class GameADManager : SingletonMono<GameADManager>
{
    private bool iniIncludeAD = false;
    private bool _IncludeAD;
    /// <summary>
    /// Asks the SDK only on the first read and caches the answer, so later changes on the SDK side
    /// are not seen.
    /// </summary>
    public bool IncludeAD
    {
        get
        {
            if (!iniIncludeAD)
            {
                _IncludeAD = InlandSdkTools.instance.IncludeAD();
                iniIncludeAD = true;
            }
            return _IncludeAD;
        }
    }
    private bool iniIncentiveAd = false;
    private bool _IncentiveAd;
    /// <summary>
    /// Cached the same way as IncludeAD, from the SDK's "incentive_ad_2" state.
    /// </summary>
    public bool IncentiveAd
    {
        get
        {
            if (!iniIncentiveAd)
            {
                _IncentiveAd = InlandSdkTools.instance.ShowState("incentive_ad_2");
                iniIncentiveAd = true;
            }
            return _IncentiveAd;
        }
    }

    /// <summary>
    /// The SDK returns a status code, and only 3 or 5 count as available; IniAds and
    /// AwardVideoClose call this just to query and ignore the result.
    /// </summary>
    public bool HasAwardVideoAD(string eventtype)
    {
        int result = InlandSdkTools.instance.HasAwardVideoAD(eventtype);
        return result == 3 || result == 5;
    }
    /// <summary>
    /// Cached shop video status; it stays 0 until first queried and is reset to 0 after a shop
    /// video is shown.
    /// </summary>
    private int _awardtype_shop;
    public bool awardtype_shop
    {
        get
        {
            return _awardtype_shop == 3 || _awardtype_shop == 5;
        }
    }
    /// <summary>
    /// Re-queries only while the cached status is unavailable, so a 3 or 5 stays until
    /// ShowAwardVideo clears it.
    /// </summary>
    public void UpdateAwardtypeShop()
    {
        if (_awardtype_shop != 3 && _awardtype_shop != 5)
            _awardtype_shop = InlandSdkTools.instance.HasAwardVideoAD(AwardAdType.shop.ToString());
    }


    /// <summary>
    /// Seconds left of the shop cooldown; a shop reward sets it to 600 and AwardADCountDown lowers
    /// it.
    /// </summary>
    private int waitTime = 0;


    private bool CanPlayAD
    {
        get
        {
            return true;
        }
    }

    #region banner
    private bool bannerstate = false;
    private bool getaward = false;
    /// <summary>
    /// True once total spend reaches NOAD_MONETARY; only banners and interstitials check it,
    /// rewarded videos do not.
    /// </summary>
    public bool NoAds()
    {
       return PurchaserManager.instance.GetAllMonetary()>=PurchaserManager.NOAD_MONETARY;
    }

    /// <summary>
    /// Banner closes made by the player; at 3 ShowBanner stops showing and ADClose stops
    /// scheduling.
    /// </summary>
    private int _bannerCloseCount = 0;
    // 记录close时间
    private float closeAdTime = 0;

    /// <summary>
    /// Set before this class hides the banner itself, so the SDK's next BANNER close report is
    /// dropped and not counted as a player close.
    /// </summary>
    private bool bannerCloseBySelf = false;


    #endregion 
    #region 回调监听
    private void OnDisable()
    {
        PurchaserManager.eventUpdateAllMonetary -= Purchaser_eventUpdateBanner;
    }

    private void OnEnable()
    {
        // Lets banner visibility follow changes in the player's spend.
        PurchaserManager.eventUpdateAllMonetary += Purchaser_eventUpdateBanner;
    }

    private void Purchaser_eventUpdateBanner()
    {
        UpdateBannerState();
    }
    #endregion

    #region 初始化

    /// <summary>
    /// 初始化广告
    /// </summary>
    public void Initialize()
    {
        IniAds(true);
        StartCoroutine(AwardADCountDown());
    }


    public void IniAds(bool isgdpr)
    {
        // Other platforms, the editor included, skip the warm-up query of every rewarded event.
        if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android)
            return;
        foreach (AwardAdType n in Enum.GetValues(typeof(AwardAdType)))
        {
            HasAwardVideoAD(n.ToString());
        }
    }

    IEnumerator AwardADCountDown()
    {
        while (true)
        {
            // Uses realtime so the cooldown keeps running while Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(1);
            if (waitTime > 0)
            {
                waitTime--;
                // For example, going from 1 to 0 refreshes the shop status once; after that the
                // outer check stops any further counting.
                if (waitTime <= 0)
                {
                    waitTime = 0;
                    UpdateAwardtypeShop();
                }
            }
        }
    }

    public int AwardADWaitTime
    {
        get
        {
            return waitTime;
        }
    }

    #endregion

    #region  SDK回调
    /// <summary>
    /// banner广告
    /// </summary>
    public void ShowBannerAd(string eventtype = "main", bool isbottom = true)
    {
        if (!IncludeAD)
            return;
        // bannerstate marks the banner as wanted; ShowBanner and ADClose act only while it is
        // true.
        bannerstate = true;
        ShowBanner();
    }
    /// <summary>
    /// 隐藏banner广告
    /// </summary>
    public void HideBannerAd()
    {
        bannerCloseBySelf = true;
        InlandSdkTools.instance.HideBannerAd();
        // Cancels the pending show and hide timers so the banner does not come back on its own.
        Scheduler.Instance.RemoveTimer(ShowBanner);
        Scheduler.Instance.RemoveTimer(HideBanner);
        bannerstate = false;
    }

    /// <summary>
    /// 激励视频广告
    /// </summary>
    public bool ShowAwardVideo(string eventtype)
    {
        if (!IncludeAD)
            return false;
        getaward = false;
        bool result = InlandSdkTools.instance.ShowAwardVideo(eventtype);
        // After a shop video the cached status is cleared, so awardtype_shop reads false until
        // UpdateAwardtypeShop queries again.
        if (eventtype == AwardAdType.shop.ToString())
        {
            _awardtype_shop = 0;
        }
        return result;
    }

    public static event Action eventRestart;
    public static event Action eventShop;

    /// <summary>
    /// 激励视频广告回调
    /// </summary>
    /// <param name="msg"></param>
    public void ShowAwardVideoCallBack(string msg)
    {
        getaward = true;
        if (msg == AwardAdType.restart.ToString())
        {
            if (eventRestart != null)
                eventRestart();
        }

        // A shop reward grants one ball and starts the 600-second cooldown that the store shows as
        // a countdown.
        if (msg == AwardAdType.shop.ToString())
        {
            if (eventShop != null)
                eventShop();
            ConfigControl.instance.AddBall(1);
            waitTime = 600;
        }
    }
    public void AwardVideoClose(string msg)
    {
        // Queries availability again for the closed event; names that are not AwardAdType members
        // are ignored.
        if (msg!=string.Empty && IsAwardType(msg))
        {
            HasAwardVideoAD(msg);
        }
    }

    public bool IsAwardType(string msg)
    {
        // Matches enum member names exactly and is case-sensitive, so "Shop" would not match.
        return Enum.IsDefined(typeof(AwardAdType), msg);
    }

    /// <summary>
    /// 插屏广告
    /// </summary>
    public void ShowInterstitial(string eventtype)
    {
        if (!IncludeAD)
            return;
        if (NoAds())
            return;
        InlandSdkTools.instance.ShowInterstitial(eventtype);
    }
    /// <summary>
    /// 插屏广告-视频
    /// </summary>
    public void ShowInterstitialVideoAd(string eventtype)
    {
        if (!IncludeAD)
            return;
        if (NoAds())
            return;
        Debug.LogError("ShowInterstitialVideoAd");
        InlandSdkTools.instance.ShowInterstitialVideoAd(eventtype);
    }

    public void UpdateBannerState()
    {
        if (NoAds())
        {
            HideBannerAd();
        }
        else
        {
            // Banners appear only after at least 6 finished levels, and only if not already
            // wanted, so repeated calls do not restart the cycle.
            if(ConfigControl.instance.GetLevelFinish()>=6 && !bannerstate)
                ShowBannerAd();
        }
    }
    #endregion
    #region SDK调用

    /// <summary>
    /// 播放激励视频
    /// </summary>
    public void PlayAwardVideo(string eventtype)
    {
        // In the Windows editor the reward and close callbacks fire at once without the SDK, so
        // reward flows can be tested there.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            ShowAwardVideoCallBack(eventtype);
            AwardVideoClose(eventtype);
            return;
        }
        // Having no network is only logged; the availability check and the show still run.
        if (Application.internetReachability == NetworkReachability.NotReachable)
            Debug.LogError("这里提示没有网络");
        if (HasAwardVideoAD(eventtype))
        {
            ShowAwardVideo(eventtype);
        }
    }

    #endregion


    #region 抖音常开banner
    public void ADClose(string msg)
    {
        // The message must have exactly two comma-separated fields, with the ad kind in the first;
        // any other shape is ignored.
        string[] args = msg.Split(',');
        if (args.Length != 2)
            return;
        if (args[0].Contains("BANNER"))
        {
            if (bannerCloseBySelf)
            {
                bannerCloseBySelf = false;
                return;
            }
            if (!bannerstate)
                return;
            _bannerCloseCount++;
        }
        // Any close, banner or not, reschedules the banner while it is wanted. For example, after
        // the first player close ShowBanner runs in 60 s and after the second in 120 s; the third
        // makes the count 3 and nothing is scheduled.
        if (!bannerstate)
            return;
        Scheduler.Instance.RemoveTimer(ShowBanner);
        Scheduler.Instance.RemoveTimer(HideBanner);
        if (_bannerCloseCount < 3)
        {
            Scheduler.Instance.AddTimer(_bannerCloseCount * 60, false, ShowBanner);
            // ShowBanner compares against this time to refuse showing before the delay has passed.
            closeAdTime = Time.time;
        }
    }

    /// <summary>
    /// 关闭一次增加1分钟
    /// </summary>
    public int BannerCloseCount
    {
        get => _bannerCloseCount;
    }


    public void ShowBanner()
    {
        if (!IncludeAD)
            return;
        if (!bannerstate)
            return;
        if (_bannerCloseCount >= 3)
            return;
        // If fewer than count×60 seconds have passed since the last close, it returns without
        // showing or rescheduling.
        if (Time.time - closeAdTime < _bannerCloseCount * 60)
        {
            bannerstate = true;
            return;
        }
        Scheduler.Instance.RemoveTimer(ShowBanner);
        InlandSdkTools.instance.ShowBannerAd();
        // Each showing lasts 25 seconds and then HideBanner takes it down.
        Scheduler.Instance.AddTimer(25, false, HideBanner);
    }

    public void HideBanner()
    {
        // Marks this hide as our own so the SDK's close report is not counted, then shows the
        // banner again after 5 seconds.
        bannerCloseBySelf = true;
        InlandSdkTools.instance.HideBannerAd();
        Scheduler.Instance.AddTimer(5, false, ShowBanner);
    }
    #endregion
}
