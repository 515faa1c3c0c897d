// Stand-in for the app store's billing service (Google Play Billing / App Store in-app purchase).
// It holds the product list with prices. No payment can be made on this machine: every purchase
// answers "unpaid", unless a test itself sets TestPaymentAccepted.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Store
{
    public static class StoreBilling
    {
        // Set only by tests.
        public static bool TestPaymentAccepted { get; set; }

        // product id -> price in won
        static readonly Dictionary<string, int> sPrices = new Dictionary<string, int>
        {
            { "rush_inapp_month_7daygem", 3300 }, { "rush_inapp_month_15daygem", 5500 },
            { "rush_inapp_month_eq", 11000 }, { "rush_inapp_month_hero", 11000 }, { "rush_inapp_month_box", 11000 },
            { "rush_inapp_limit_starting", 1200 }, { "rush_inapp_limit_senior", 33000 }, { "rush_inapp_limit_ranker", 55000 },
            { "rush_inapp_limit_colabo", 22000 }, { "rush_inapp_limit_skillup", 11000 }, { "rush_inapp_limit_ptaup", 11000 },
            { "rush_inapp_limit_rare", 5500 }, { "rush_inapp_limit_epic", 22000 },
            { "rush_inapp_600gem", 6000 }, { "rush_inapp_4000gem", 33000 }, { "rush_inapp_10000gem", 77000 },
            { "Item_Tina_Student_Pack", 1200 }, { "Item_Legend_Student_Pack", 33000 }, { "Item_Return_Student_Pack", 11000 },
        };

        // "₩1,200", or empty for a product the store does not sell.
        public static string GetLocalizedPrice(string _productId)
        {
            int price;
            return sPrices.TryGetValue(_productId, out price) ? "₩" + price.ToString("N0", CultureInfo.InvariantCulture) : string.Empty;
        }

        // _onResult(productId, paid)
        public static void Purchase(string _productId, Action<string, bool> _onResult)
        {
            _onResult(_productId, TestPaymentAccepted && sPrices.ContainsKey(_productId));
        }
    }
}
