/*
 * Store panel that lists products, shows spend progress toward no ads, and offers a shop video for
 * a ball. On enable it subscribes to spend updates and refreshes the cached shop status. Each
 * frame it shows the cooldown as mm:ss or reveals the gift marker, and resizes the background to
 * the content plus 80. Escape closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
public class StorePanel : BasePanel
{
    public StoreItem[] allitem;
    public GameObject obj_noad;
    public GameObject obj_playad;

    public Button btn_playad;
    public Text text_playadTime;

    public RectTransform rect_bg;
    public RectTransform rect_content;
    public GameObject obj_gift;

    public Slider slider_monetary;
    private void Start()
    {
        // Items are filled only once, so later changes to the product list are not shown.
        IniStoreItem();
    }

    private void OnEnable()
    {
        PurchaserManager.eventUpdateAllMonetary += UpdateMonetary;
        GameADManager.instance.UpdateAwardtypeShop();
        UpdateMonetary();
        // The remove-ads notice needs both the SDK ad tip and its "removead" state.
        obj_noad.SetActive(InlandSdkTools.instance.ShowAdTip() && InlandSdkTools.instance.ShowState("removead"));
        obj_playad.SetActive(GameADManager.instance.IncentiveAd&& GameADManager.instance.IncludeAD);
        UpdateBGSize();
    }

    private void UpdateBGSize()
    {
        Vector2 tempsize = rect_content.sizeDelta;
        // Keeps the background 80 larger than the content in width and height.
        tempsize.x += 80;
        tempsize.y += 80;
        rect_bg.sizeDelta = tempsize;
    }
    private void OnDisable()
    {
        PurchaserManager.eventUpdateAllMonetary -= UpdateMonetary;
    }
    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            ClosePanel();
        }
        UpdatePlayAdState();
        UpdateBGSize();
    }
    private void UpdatePlayAdState()
    {
        int timer = GameADManager.instance.AwardADWaitTime;
        if (timer > 0)
        {

            // For example, 600 shows "10:00" and 75 shows "01:15".
            text_playadTime.text = string.Format("{0:D2}:{1:D2}", timer / 60, timer % 60);
            // The gift is hidden only while the cooldown runs; UpdateGift only ever turns it on.
            obj_gift.SetActive(false);
        }
        else
        {
            text_playadTime.text = string.Empty;
            UpdateGift();
        }
    }
    private void UpdateGift()
    {
        if (GameADManager.instance.AwardADWaitTime <= 0 && GameADManager.instance.IncentiveAd && GameADManager.instance.IncludeAD && GameADManager.instance.awardtype_shop)
        {
            obj_gift.SetActive(true);
        }
    }
    /// <summary>
    /// 初始化内购界面信息
    /// </summary>
    private void IniStoreItem()
    {
        Product[] allproduct = PurchaserManager.instance.GetAllProduct();
        // Stops at the shorter of the two arrays; any extra items keep whatever they already show.
        for(int i=0;i< allproduct.Length&& i < allitem.Length; i++)
        {
            allitem[i].SetValue(allproduct[i]);
        }
    }
    public void OnClickedPlayAD()
    {
        // Without a network it shows an alert but still goes on to try the video.
        if (Application.internetReachability == NetworkReachability.NotReachable)
            UIPanelManager.instance.OpenPanel(PanelName.Alert, LanguageManager.instance.GetTextById("1"));
        GameADManager.instance.UpdateAwardtypeShop();
        // Runs right after the status refresh, so a newly available status is used at once.
        if (GameADManager.instance.AwardADWaitTime <= 0 && GameADManager.instance.awardtype_shop)
        {
            GameADManager.instance.ShowAwardVideo(AwardAdType.shop.ToString());
        }
        else
        {
            // A running cooldown or an unavailable video both end in the same retry alert.
            UIPanelManager.instance.OpenPanel(PanelName.Alert, "广告请求异常，请稍后重试");
        }
    }

    public void UpdateMonetary()
    {
        // Slider reads total spend over NOAD_MONETARY, so 3 spent gives 0.5 and 6 or more fills it.
        slider_monetary.value = PurchaserManager.instance.GetAllMonetary()*1.0f/PurchaserManager.NOAD_MONETARY;
    }

    public void OnClickedExitSDK()
    {
        InlandSdkTools.instance.ExitSDK();
    }

    public void OnClickedGotoMarket()
    {
        InlandSdkTools.instance.GotoMarket();
    }

}
