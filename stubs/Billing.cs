// Stand-in for the VoxelBusters billing plugin, which can't be had here: every purchase and restore
// answers unpaid. Only a test's own call to MarkBoughtForTest makes a product count as bought.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public enum eBillingTransactionState { PURCHASED, FAILED }
    public enum eBillingTransactionVerificationState { SUCCESS, FAILED }

    public class BillingProduct { public string ProductIdentifier; }

    public class BillingTransaction
    {
        public string ProductIdentifier;
        public eBillingTransactionState TransactionState;
        public eBillingTransactionVerificationState VerificationState;
    }

    public class BillingSettings { public BillingProduct[] Products; }

    public static class NPSettings { public static readonly BillingSettings Billing = new BillingSettings(); }

    public static class NPBinding { public static readonly Billing Billing = new Billing(); }

    public class Billing
    {
        public delegate void ProductsRequest(BillingProduct[] products, string error);
        public delegate void Purchase(BillingTransaction transaction);
        public delegate void Restore(BillingTransaction[] transactions, string error);
        public static event ProductsRequest DidFinishRequestForBillingProductsEvent;
        public static event Purchase DidFinishProductPurchaseEvent;
        public static event Restore DidFinishRestoringPurchasesEvent;
        readonly HashSet<string> bought = new HashSet<string>();

        public void MarkBoughtForTest(string productId) { bought.Add(productId); }

        public void RequestForBillingProducts(BillingProduct[] products)
        {
            // The stub answers at once with the products it was given and no error, where the
            // plugin asks the store.
            if (DidFinishRequestForBillingProductsEvent != null) DidFinishRequestForBillingProductsEvent(products, null);
        }

        public void BuyProduct(BillingProduct product)
        {
            bool paid = bought.Contains(product.ProductIdentifier);
            Debug.Log("Billing: purchase of " + product.ProductIdentifier + (paid ? " paid" : " unpaid"));
            if (DidFinishProductPurchaseEvent != null)
                DidFinishProductPurchaseEvent(new BillingTransaction
                {
                    ProductIdentifier = product.ProductIdentifier,
                    TransactionState = paid ? eBillingTransactionState.PURCHASED : eBillingTransactionState.FAILED,
                    VerificationState = paid ? eBillingTransactionVerificationState.SUCCESS : eBillingTransactionVerificationState.FAILED
                });
        }

        public void RestorePurchases()
        {
            Debug.Log("Billing: restore, " + bought.Count + " bought");
            if (DidFinishRestoringPurchasesEvent != null)
                DidFinishRestoringPurchasesEvent(bought.Select(id => new BillingTransaction { ProductIdentifier = id }).ToArray(), null);
        }
    }
}

namespace VoxelBusters.Utility
{
    public static class StringExtensions
    {
        public static string GetPrintableString(this string text) { return text ?? "null"; }
    }
}
