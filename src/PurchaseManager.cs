/*
 * Answers whether the store records the given product id as bought.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class PurchaseManager : MonoBehaviour
{
    public static bool CheckBuyState(string id)
    {
        return Store.IsBought(id);
    }
}
