/*
 * One store entry: it stores its product and shows the price in yuan. A purchase goes to
 * PurchaserManager only when the SDK "pay_estimate" state is on; otherwise an alert with text 36
 * is shown.
 */
using UnityEngine;
using UnityEngine.UI;
public class StoreItem : MonoBehaviour
{
    private Product product;
    public Text text_productName;
    public Text text_productDesc;
    public Text text_price;
    public void SetValue (Product _product)
    {
        product = _product;
        // Only the price is filled in here; the name and description texts are left as they are.
        text_price.text = string.Format("￥{0}", product.price);
    }
    public void OnClickedBuy()
    {
        if (PayState())
            PurchaserManager.instance.BuyProductID(product);
    }
    private bool PayState()
    {
    if (!InlandSdkTools.instance.ShowState("pay_estimate"))
    {
        UIPanelManager.instance.OpenPanel(PanelName.Alert, LanguageManager.instance.GetTextById("36"));
        return false;
    }
    return true;
    }
} 
