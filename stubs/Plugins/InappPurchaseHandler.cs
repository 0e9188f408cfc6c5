// Stand-in for the in-app purchase plugin (the store): lists the products with prices and answers every purchase unpaid.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Initialize copies each listed product's price into products by ID and then reports to
/// PluginManager; a repeated ID keeps the later price. PurchaseProduct never completes a purchase,
/// so nothing here adds to PurchasedNonConsumableProducts.
/// </summary>
public class InappPurchaseHandler : MonoBehaviour
{
    [System.Serializable]
    public class InAppProduct
    {
        public string ProductID;
        public bool Consumable;
        public string Price;
    }

    public class StoreProduct
    {
        public string price;
    }

    public static InappPurchaseHandler Instance;
    public bool isIntialized;
    /// <summary>In the order StaticVariables.InAppSuccessEvent reads them.</summary>
    public List<InAppProduct> InAppProducts = new List<InAppProduct>
    {
        new InAppProduct { ProductID = "cash_10000", Consumable = true, Price = "$0.99" },
        new InAppProduct { ProductID = "cash_25000", Consumable = true, Price = "$1.99" },
        new InAppProduct { ProductID = "cash_50000", Consumable = true, Price = "$2.99" },
        new InAppProduct { ProductID = "cash_75000", Consumable = true, Price = "$3.99" },
        new InAppProduct { ProductID = "cash_100000", Consumable = true, Price = "$4.99" },
        new InAppProduct { ProductID = "cash_250000", Consumable = true, Price = "$9.99" },
        new InAppProduct { ProductID = "no ads id", Price = "$1.99" },
        new InAppProduct { ProductID = "unlock_all_levels", Price = "$2.99" },
        new InAppProduct { ProductID = "unlock_all_dinos", Price = "$4.99" },
        new InAppProduct { ProductID = "unlock_all_levels_dinos", Price = "$6.99" },
        new InAppProduct { ProductID = "unlock_all_levels_dinos_discount", Price = "$3.49" },
    };
    public Dictionary<string, StoreProduct> products = new Dictionary<string, StoreProduct>();
    public List<string> PurchasedNonConsumableProducts = new List<string>();

    void Awake()
    {
        Instance = this;
    }

    public IEnumerator Initialize()
    {
        yield return null;
        foreach (InAppProduct product in InAppProducts)
        {
            products[product.ProductID] = new StoreProduct { price = product.Price };
        }
        isIntialized = true;
        Engine.Print("store: initialized");
        PluginManager.Instance.OnPluginInitializationCompleted();
    }

    /// <summary>The store answers unpaid: nothing is granted.</summary>
    public void PurchaseProduct(string productId)
    {
        Engine.Print("store: purchase of " + productId + " not paid");
        CaltaVoLibHandler.Instance.ShowToast("Purchase Failed");
    }
}
