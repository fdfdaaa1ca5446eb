/*
 * Wraps Unity IAP. Awake registers each store id from GlobalDeclarations.ProductsIds whose game id
 * also has a type in ProductsTypes, then starts initialization with this object as the store
 * listener. OnInitialized stores the controller and extension provider, and purchases are started
 * only once both are set. A started purchase keeps its success and failure callbacks in fields
 * until the store reports back, and the result handlers clear both either way. Restores go through
 * the Apple extension.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : TrickBehaviour2D, IStoreListener
{
    public static IAPManager Instance;
    private IStoreController controller;
    private IExtensionProvider extensions;

    /// <summary>
    /// These fields hold the callbacks for the one purchase in flight. A second AttemtPurchase
    /// before the store answers replaces them.
    /// </summary>
    private Action<string> _purchase_ok_callback;
    private Action<string> _purchase_fail_callback;

    public override void Awake()
    {
        base.Awake();
        Instance = this;
        try
        {
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            for (int i = 0; i < GlobalDeclarations.ProductsIds.Keys.Count; i++)
            {
                // Keys and Values are read at the same index, which pairs each game id with its
                // store id. Ids that have no entry in ProductsTypes are never registered with the
                // store.
                string key = GlobalDeclarations.ProductsIds.Keys.ElementAt(i);
                string value = GlobalDeclarations.ProductsIds.Values.ElementAt(i);

                ProductType productType;
                bool success = GlobalDeclarations.ProductsTypes.TryGetValue(key, out productType);
                if (success)
                {
                    builder.AddProduct(value, productType);
                }
                
            }

            UnityPurchasing.Initialize(this, builder);
        }
        catch (Exception ex)
        {
            Debug.Log("Unity Purchasing Initialize FAIL: " + ex.Message);
        }
    }

    private bool IsInitialized()
    {
        return controller != null && extensions != null;
    }
    
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
        this.extensions = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Unity Purchasing Initialize FAIL: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        
        // When a callback is pending, the caller handles the reward and nothing is awarded here.
        // Purchases with no callback, including AttemtPurchase called without one, are mapped back
        // from store id to game id and awarded through InventoryManager.
        if (_purchase_ok_callback != null)
        {
            _purchase_ok_callback(string.Empty);
        }
        else
        {
            // FirstOrDefault yields a default pair with a null Key when no store id matches.
            KeyValuePair<string, string> productLookup =
                GlobalDeclarations.ProductsIds.FirstOrDefault(x => x.Value == e.purchasedProduct.definition.id);
            InventoryManager.Instance.AwardPurchase(productLookup.Key);
        }

        _purchase_ok_callback = null;
        _purchase_fail_callback = null;
        Debug.Log("Unity Purchasing Purchase OK: " + e.purchasedProduct.definition.id);

        // Complete tells the store the purchase is finished and needs no further delivery.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        if (_purchase_fail_callback != null)
        {
            _purchase_fail_callback(string.Empty);
        }

        _purchase_fail_callback = null;
        _purchase_ok_callback = null;
        Debug.Log("Unity Purchasing Purchase FAIL: " + p);
    }

    public void AttemtPurchase(string purchaseId, Action<string> Callback = null, Action<string> FailCallback = null)
    {
        try
        {
            string storeId;
            bool success = GlobalDeclarations.ProductsIds.TryGetValue(purchaseId, out storeId);
            
            // An unknown game id or an uninitialized store fails at once through FailCallback, and
            // no callbacks are stored.
            if (success && IsInitialized())
            {
                _purchase_ok_callback = Callback;
                _purchase_fail_callback = FailCallback;
                controller.InitiatePurchase(storeId);
            }       
            else
            {
                if (FailCallback != null)
                {
                    FailCallback(string.Empty);
                }
            }
        }
        catch (Exception ex)
        {
            if (FailCallback != null)
            {
                FailCallback(string.Empty);
            }
            
            Debug.Log("Unity AttempPurchase FAIL: " + ex.Message);
        }
    }

    public void RestorePurchases(Action<string> Callback, Action<string> FailCallback = null)
    {
        // extensions is set only in OnInitialized, so this call needs initialization to have
        // finished.
        extensions.GetExtension<IAppleExtensions>().RestoreTransactions((result) =>
        {
            if (result)
            {
                if (Callback != null)
                {
                    Callback(string.Empty);
                }
                
                Debug.Log("Unity Purchasing Restore OK");
            }
            else
            {
                if (FailCallback != null)
                {
                    FailCallback(string.Empty);
                }
                
                Debug.Log("Unity Purchasing Restore FAIL");
            }
        });
    }

}
