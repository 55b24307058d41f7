// Stand-in for the native ad/market/payment SDK (InlandSdkTools): switches, ads as log lines, market, exit, payment.
using System;
using System.Collections.Generic;
using UnityEngine;

public class InlandSdkTools : MonoBehaviour
{
    private static InlandSdkTools _instance;
    public static InlandSdkTools instance
    {
        get
        {
            if (_instance == null)
                _instance = new GameObject("InlandSdkTools").AddComponent<InlandSdkTools>();
            return _instance;
        }
    }

    public bool IsGotoMarket;
    public bool PayResult;
    private Dictionary<string, bool> states = new Dictionary<string, bool>();
    private Action<bool> paycallback;

    public bool IncludeAD()
    {
        return true;
    }

    public bool ShowState(string key)
    {
        return states.GetValueOrDefault(key, true);
    }

    public void SetState(string key, bool state)
    {
        states[key] = state;
    }

    public int HasAwardVideoAD(string eventtype)
    {
        return 3;
    }

    public bool ShowAwardVideo(string eventtype)
    {
        Debug.Log("SDK ShowAwardVideo " + eventtype);
        SendToGame("ShowAwardVideoCallBack", eventtype);
        SendToGame("AwardVideoClose", eventtype);
        return true;
    }

    public void ShowBannerAd()
    {
        Debug.Log("SDK ShowBannerAd");
    }

    public void HideBannerAd()
    {
        Debug.Log("SDK HideBannerAd");
        SendToGame("ADClose", "BANNER,close");
    }

    public void ShowInterstitial(string eventtype)
    {
        Debug.Log("SDK ShowInterstitial " + eventtype);
    }

    public void ShowInterstitialVideoAd(string eventtype)
    {
        Debug.Log("SDK ShowInterstitialVideoAd " + eventtype);
    }

    public void CloseBannerByPlayer()
    {
        SendToGame("ADClose", "BANNER,close");
    }

    private void SendToGame(string method, string msg)
    {
        GameObject obj = GameObject.Find("GameADManager");
        if (obj != null)
            obj.SendMessage(method, msg);
    }

    public void GotoMarket()
    {
        IsGotoMarket = true;
        Engine.Broadcast("OnApplicationPause", true);
        Engine.Broadcast("OnApplicationPause", false);
    }

    public void ExitSDK()
    {
        Application.Quit();
    }

    public bool ShowAdTip()
    {
        return ShowState("adtip");
    }

    public void Pay(string productId, int price, Action<bool> callback)
    {
        Debug.Log("SDK Pay " + productId + " " + price);
        paycallback = callback;
        Invoke("PayBack", 1);
    }

    private void PayBack()
    {
        paycallback(PayResult);
    }
}
