// Stands in for the app store's billing: a purchase answers unpaid unless a test sets paid.
using UnityEngine;

public static class Store
{
    internal static bool paid;
    static int receipts;

    // onResult(paid, receipt): receipt is null when unpaid.
    public static void Buy(string productId, System.Action<bool, string> onResult)
    {
        Debug.Log("[store] buy " + productId + (paid ? ": paid" : ": unpaid"));
        onResult(paid, paid ? "receipt-" + productId + "-" + (++receipts) : null);
    }
}
