using UnityEngine;
using Store;

// In-app products through the store: price labels and purchases. A purchase reports paid only when
// the store has taken the payment; the caller grants the product only then.
public class csSolrofenInAppManager
{
    public delegate void InAppPurchaseResult(string _productId, bool _isPaid);

    private static csSolrofenInAppManager _instance;

    public static csSolrofenInAppManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new csSolrofenInAppManager();
        }
        return _instance;
    }

    public string GetPriceInfo(string _productId)
    {
        return StoreBilling.GetLocalizedPrice(_productId);
    }

    public void BuyProduct(string _productId, InAppPurchaseResult _onResult)
    {
        StoreBilling.Purchase(_productId, delegate (string _id, bool _isPaid)
        {
            if (_onResult != null)
            {
                _onResult(_id, _isPaid);
            }
        });
    }

    // The Adpopcon offer-wall notice is an outside service that is not present here; the request is
    // only logged.
    public void ShowAdpopconNotice(string _placement)
    {
        Debug.Log("Adpopcon notice not available: " + _placement);
    }
}
