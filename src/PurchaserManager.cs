/*
 * Sells four fixed-price products and keeps the running total paid in PlayerPrefs. BuyProductID
 * shows a loading panel while the SDK takes payment, then closes it; on success it adds the price
 * to the stored total and raises eventUpdateAllMonetary, otherwise it opens an alert. Initialize
 * raises the same event so listeners can read the total at start.
 */
using System;
using UnityEngine;

public class PurchaserManager : SingletonMono<PurchaserManager>
{
    public const int NOAD_MONETARY = 6;
    public static event Action eventUpdateAllMonetary;

    private Product[] allproduct =
    {
        new Product { id = "product_1", price = 1 },
        new Product { id = "product_3", price = 3 },
        new Product { id = "product_6", price = 6 },
        new Product { id = "product_12", price = 12 }
    };

    public void Initialize()
    {
        eventUpdateAllMonetary?.Invoke();
    }

    public Product[] GetAllProduct()
    {
        return allproduct;
    }

    public int GetAllMonetary()
    {
        return PlayerPrefs.GetInt("key_all_monetary");
    }

    public void BuyProductID(Product product)
    {
        BasePanel loading = UIPanelManager.instance.OpenPanel(PanelName.UILoadingPanel);
        InlandSdkTools.instance.Pay(product.id, product.price, (paid) =>
        {
            loading.ClosePanel();
            if (paid)
            {
                // Read, add, write: a stored 3 plus product_6 saves 9.
                PlayerPrefs.SetInt("key_all_monetary", GetAllMonetary() + product.price);
                eventUpdateAllMonetary?.Invoke();
            }
            else
            {
                UIPanelManager.instance.OpenPanel(PanelName.Alert, "支付失败");
            }
        });
    }
}

public class Product
{
    public string id;
    public int price;
}
