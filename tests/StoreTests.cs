/*
 * Checks the store, tip dialogs, alert, loading overlay and banner cycle. Each test begins with a
 * Start helper that seeds total spending (key_all_monetary), finished levels (key_level_finish)
 * and any SDK switches before the game starts. The tests click Scene paths, read rendered text
 * through Scene.Show, and count SDK calls with Game.Count or Game.Since, which returns the log
 * written during the given action. Total spending of 6 fills the meter and stops ads, and six
 * finished levels start the banner.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreTests
{
    static bool Open(PanelName p) => UIPanelManager.instance.PanelIsOpen(p);
    /// <summary>
    /// The store's spending meter runs from 0 to 1.
    /// </summary>
    static float Meter() => Scene.Find("StorePanel/slider_monetary").GetComponent<Slider>().value;

    /// <summary>
    /// The before callback runs after the two values are set, so it can add SDK switches or
    /// override those values.
    /// </summary>
    static void Start(int spent = 0, int finished = 0, Action before = null)
    {
        Game.Start(() =>
        {
            PlayerPrefs.SetInt("key_all_monetary", spent);
            PlayerPrefs.SetInt("key_level_finish", finished);
            before?.Invoke();
        });
    }

    [Fact]
    public void StoreButtonOpensStoreWithPricesAndMeterAndEscapeClosesIt()
    {
        // A spending of 3 is half of the 6 that fills the meter, hence 0.5.
        Start(3);
        Game.Click("HomePanel/btn_store");
        string screen = Scene.Show();
        foreach (string p in new[] { "￥1", "￥3", "￥6", "￥12" })
            Assert.Contains("text_price: " + p + "\n", screen);
        Assert.Equal(0.5f, Meter());
        Input.PressKey(KeyCode.Escape);
        Engine.Step();
        Assert.False(Open(PanelName.StorePanel));
    }

    /// <summary>
    /// In these cases the no-ads row needs both adtip and removead on, and the ad row follows
    /// incentive_ad_2 alone.
    /// </summary>
    [Theory]
    [InlineData(true, true, true, true, true)]
    [InlineData(false, true, false, false, false)]
    [InlineData(true, false, true, false, true)]
    public void NoAdsTipAndAdRowFollowTheSdkSwitches(bool adtip, bool removead, bool incentive, bool noad, bool playad)
    {
        Start(before: () =>
        {
            InlandSdkTools.instance.SetState("adtip", adtip);
            InlandSdkTools.instance.SetState("removead", removead);
            InlandSdkTools.instance.SetState("incentive_ad_2", incentive);
        });
        Game.Click("HomePanel/btn_store");
        Assert.Equal(noad, Scene.Find("StorePanel/obj_noad") != null);
        Assert.Equal(playad, Scene.Find("StorePanel/obj_playad") != null);
    }

    [Fact]
    public void BuyingAsksTheSdkBehindTheOverlayAndAPaidSixRemovesAds()
    {
        // Six finished levels keep the banner running, so a successful payment has a banner to
        // hide.
        Start(finished: 6, before: () => InlandSdkTools.instance.SetState("pay_estimate", false));
        Game.Click("HomePanel/btn_store");
        // With pay_estimate off, buying shows a tip and never reaches SDK Pay.
        Game.Click("StorePanel/item_0/btn_buy");
        Assert.Contains("text_content: " + LanguageManager.instance.GetTextById("36"), Scene.Show());
        Assert.Equal(0, Game.Count("SDK Pay"));

        InlandSdkTools.instance.SetState("pay_estimate", true);
        // The second item calls Pay with product_3 at 3 and holds the loading overlay. PayResult
        // is still false, so after 1 s the overlay closes with a failure text and spending stays
        // at 0.
        Game.Click("StorePanel/item_1/btn_buy");
        Assert.Equal(1, Game.Count("SDK Pay product_3 3"));
        Assert.True(Open(PanelName.UILoadingPanel));
        Engine.Run(1);
        Assert.False(Open(PanelName.UILoadingPanel));
        Assert.Contains("text_content: 支付失败", Scene.Show());
        Assert.Equal(0, PurchaserManager.instance.GetAllMonetary());

        InlandSdkTools.instance.PayResult = true;
        // A successful purchase of 6 fills the meter and hides the banner, and no SDK Show call
        // follows in the next 150 s, a span that covers the 120 s interstitial.
        Game.Click("StorePanel/item_2/btn_buy");
        string log = Game.Since(() => Engine.Run(1));
        Assert.Equal(6, PlayerPrefs.GetInt("key_all_monetary"));
        Assert.Equal(1f, Meter());
        Assert.Contains("SDK HideBannerAd", log);
        Assert.DoesNotContain("SDK Show", Game.Since(() => Engine.Run(150)));
    }

    [Fact]
    public void AdForABallAddsOneAndWaitsTenMinutes()
    {
        Start();
        Game.Click("HomePanel/btn_store");
        Assert.NotNull(Scene.Find("StorePanel/obj_playad/obj_gift"));
        // The ad adds one ball to the starting 3 and starts a 600 s cooldown. After 61 s the
        // cooldown reads 08:59, the gift marker is gone, and a second click shows an error without
        // calling the SDK again. After 601 s the gift returns on both the store and home buttons.
        Game.Click("StorePanel/obj_playad/btn_playad");
        Assert.Equal(1, Game.Count("SDK ShowAwardVideo shop"));
        Assert.Equal(4, ConfigControl.instance.GetBallNum());
        Assert.Contains("obj_playad/text_playadTime: 10:00", Scene.Show());
        Engine.Run(61);
        string screen = Scene.Show();
        Assert.Contains("obj_playad/text_playadTime: 08:59", screen);
        Assert.DoesNotContain("gift", screen);
        Game.Click("StorePanel/obj_playad/btn_playad");
        Assert.Contains("text_content: 广告请求异常，请稍后重试", Scene.Show());
        Assert.Equal(1, Game.Count("SDK ShowAwardVideo"));
        Engine.Run(540);
        Assert.NotNull(Scene.Find("StorePanel/obj_playad/obj_gift"));
        Assert.NotNull(Scene.Find("HomePanel/btn_store/obj_gift"));
    }

    [Fact]
    public void RateGoesToMarketAndTheReturnShowsThanksOnce()
    {
        Start();
        Game.Click("HomePanel/btn_store");
        // After rating, a thanks tip with only an OK button appears; resuming the app afterwards
        // must not open it again.
        Game.Click("StorePanel/btn_rate");
        Engine.Run(1);
        Assert.Contains("== UITips\n  text_tips: " + LanguageManager.instance.GetTextById("30") + "\n  [btn_ok]\n", Scene.Show());
        Game.Click("UITips/btn_ok");
        Engine.Broadcast("OnApplicationPause", false);
        Engine.Run(1);
        Assert.False(Open(PanelName.UITips));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void SettingsOpenOnTheSettingsPageAndAboutFollowsKefu(bool kefu)
    {
        Start(before: () => InlandSdkTools.instance.SetState("kefu", kefu));
        Game.Click("HomePanel/btn_setting");
        // The about entry shows only with kefu on. Reopening the panel returns it to the settings
        // page, so the about content does not persist.
        Assert.EndsWith("== SettingPanel\n  obj_setting\n" + (kefu ? "  obj_about\n  [obj_about/btn_about]\n" : "") + "  [btn_close]\n", Scene.Show());
        if (!kefu)
            return;
        Game.Click("SettingPanel/obj_about/btn_about");
        Assert.NotNull(Scene.Find("SettingPanel/obj_aboutcontent"));
        Game.Click("SettingPanel/btn_close");
        Game.Click("HomePanel/btn_setting");
        Assert.Null(Scene.Find("SettingPanel/obj_aboutcontent"));
    }

    [Theory]
    [InlineData(UITips.TipsType.Ok, "btn_ok", UITips.TipsBtnType.OK, "[btn_ok]")]
    [InlineData(UITips.TipsType.SureCancel, "btn_sure", UITips.TipsBtnType.Sure, "[btn_sure]\n  [btn_cancle]")]
    [InlineData(UITips.TipsType.SureCancel, "btn_cancle", UITips.TipsBtnType.Cancel, "[btn_sure]\n  [btn_cancle]")]
    [InlineData(UITips.TipsType.CancelSure, "btn_sure2", UITips.TipsBtnType.Sure, "[btn_cancle2]\n  [btn_sure2]")]
    [InlineData(UITips.TipsType.CancelSure, "btn_cancle2", UITips.TipsBtnType.Cancel, "[btn_cancle2]\n  [btn_sure2]")]
    public void TipsShowTheirButtonsAndAnswerTheCallback(UITips.TipsType type, string btn, UITips.TipsBtnType? answer, string btns)
    {
        Start();
        UITips.TipsBtnType? got = null;
        UIPanelManager.instance.OpenTipPanel(type, b => got = b, "text", "title");
        Assert.EndsWith("== UITips\n  text_title: title\n  text_tips: text\n  " + btns + "\n", Scene.Show());
        Game.Click("UITips/" + btn);
        Assert.Equal(answer, got);
        Assert.False(Open(PanelName.UITips));
    }

    [Fact]
    public void AlertShowsItsMessageAndClosesTwoSecondsAfterTheLastOpen()
    {
        Start();
        // Reopening at 1.5 s replaces the text and restarts the 2 s timer: the alert is still open
        // at 3.4 s and closed by 3.6 s.
        UIPanelManager.instance.OpenPanel(PanelName.Alert, "a");
        Engine.Run(1.5f);
        UIPanelManager.instance.OpenPanel(PanelName.Alert, "b");
        Assert.EndsWith("== Alert\n  text_content: b\n", Scene.Show());
        Engine.Run(1.9f);
        Assert.True(Open(PanelName.Alert));
        Engine.Run(0.2f);
        Assert.False(Open(PanelName.Alert));
    }

    [Theory]
    [InlineData(null, 30f)]
    [InlineData("5", 5f)]
    [InlineData("loading", 30f)]
    public void LoadingOverlayClosesItselfAfterItsSecondsNotAnOldTimeout(string arg, float seconds)
    {
        Start();
        object[] args = arg == null ? new object[0] : new object[] { arg };
        BasePanel p = UIPanelManager.instance.OpenPanel(PanelName.UILoadingPanel, args);
        Engine.Run(seconds - 0.1f);
        Assert.True(Open(PanelName.UILoadingPanel));
        Engine.Run(0.2f);
        Assert.False(Open(PanelName.UILoadingPanel));
        UIPanelManager.instance.OpenPanel(PanelName.UILoadingPanel, args);
        Engine.Run(1);
        p.ClosePanel();
        UIPanelManager.instance.OpenPanel(PanelName.UILoadingPanel, args);
        Engine.Run(seconds - 0.5f);
        Assert.True(Open(PanelName.UILoadingPanel));
    }

    [Fact]
    public void BannerCyclesAfterSixLevelsAndPlayerClosesBackOffAMinuteEach()
    {
        // Five levels give no banner; six give one at once and then a hide-and-show every 30 s.
        // The first player close delays the next showing by 60 s and the second by 120 s. After
        // the third close, no banner call comes for 400 s.
        Start(finished: 5);
        Engine.Run(60);
        Assert.Equal(0, Game.Count("SDK ShowBannerAd"));
        Start(finished: 6);
        Assert.Equal(1, Game.Count("SDK ShowBannerAd"));
        Assert.Equal("SDK HideBannerAd\nSDK ShowBannerAd\n", Game.Since(() => Engine.Run(30)));
        InlandSdkTools.instance.CloseBannerByPlayer();
        Engine.Run(59.9f);
        Assert.Equal(2, Game.Count("SDK ShowBannerAd"));
        Engine.Run(0.2f);
        Assert.Equal(3, Game.Count("SDK ShowBannerAd"));
        InlandSdkTools.instance.CloseBannerByPlayer();
        Engine.Run(119.9f);
        Assert.Equal(3, Game.Count("SDK ShowBannerAd"));
        Engine.Run(0.2f);
        Assert.Equal(4, Game.Count("SDK ShowBannerAd"));
        InlandSdkTools.instance.CloseBannerByPlayer();
        Assert.DoesNotContain("Banner", Game.Since(() => Engine.Run(400)));
    }

    [Theory]
    [InlineData("BANNER")]
    [InlineData("BANNER,close,x")]
    public void MalformedAdCloseLeavesTheBannerCycleAlone(string msg)
    {
        Start(finished: 6);
        GameObject.Find("GameADManager").SendMessage("ADClose", msg);
        Assert.Equal("SDK HideBannerAd\nSDK ShowBannerAd\n", Game.Since(() => Engine.Run(30)));
    }

    [Theory]
    [InlineData(5, true)]
    [InlineData(6, false)]
    public void SpendingSixRemovesBannerAndInterstitials(int spent, bool ads)
    {
        Start(spent, 6);
        Engine.Run(121);
        Assert.Equal(ads, Game.Count("SDK ShowBannerAd") > 0);
        Assert.Equal(ads, Game.Count("SDK ShowInterstitial timing") > 0);
    }
}
