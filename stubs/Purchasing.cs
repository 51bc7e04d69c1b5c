// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing service that cannot be reached here.
// Plain: every product reads as not bought; only a test's own call may mark one bought.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class PurchaseEventArgs { }

    public static class Store
    {
        internal static HashSet<string> bought = new HashSet<string>();
        public static bool IsBought(string productId) => bought.Contains(productId);
    }
}
