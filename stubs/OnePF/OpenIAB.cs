// Stand-in for OpenIAB billing: nothing is ever paid; purchaseProduct always raises purchaseFailedEvent(1, "unpaid: billing stand-in") at once, and purchaseSucceededEvent is raised only by a test's own call of OpenIABEventManager.PurchaseSucceeded.
using System;

namespace OnePF
{
    public class Purchase
    {
        public Purchase(string sku)
        {
            Sku = sku;
        }

        public string Sku { get; }
    }

    public static class OpenIAB
    {
        public static void purchaseProduct(string sku, string developerPayload = "")
        {
            Console.WriteLine("OpenIAB: purchase " + sku + " (payload \"" + developerPayload + "\"): unpaid");
            OpenIABEventManager.PurchaseFailed(1, "unpaid: billing stand-in");
        }
    }

    public static class OpenIABEventManager
    {
        public static event Action<Purchase> purchaseSucceededEvent;

        public static event Action<int, string> purchaseFailedEvent;

        public static void PurchaseSucceeded(Purchase purchase)
        {
            Console.WriteLine("OpenIAB: purchase succeeded " + (purchase == null ? "" : purchase.Sku));
            Action<Purchase> handler = purchaseSucceededEvent;
            if (handler != null)
            {
                handler(purchase);
            }
        }

        internal static void PurchaseFailed(int errorCode, string error)
        {
            Action<int, string> handler = purchaseFailedEvent;
            if (handler != null)
            {
                handler(errorCode, error);
            }
        }
    }
}
