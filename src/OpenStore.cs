/*
 * Store button that opens the store panel and each frame shows a gift marker while the shop video
 * can be watched: cooldown over, incentive ads on, ads included and the shop status available.
 */
using UnityEngine;

public class OpenStore : MonoBehaviour
{
    public GameObject obj_gift;
    private void OnEnable()
    {
        // Refreshes the cached shop status so the gift marker can appear.
        GameADManager.instance.UpdateAwardtypeShop();
    }
    public void OnClickedOpenStore()
    {
        UIPanelManager.instance.OpenPanel(PanelName.StorePanel);
    }

    private void Update()
    {
        UpdateGift();
    }
    private void UpdateGift()
    {
        if (obj_gift == null)
            return;
        if (GameADManager.instance.AwardADWaitTime <= 0 && GameADManager.instance.IncentiveAd && GameADManager.instance.IncludeAD && GameADManager.instance.awardtype_shop)
        {
            obj_gift.SetActive(true);
        }
        else
        {
            obj_gift.SetActive(false);
        }
    }
}
