/*
 * Wraps Unity IAP for the non-consumable products named by ProductName. Init starts store setup
 * and OnInitialized stores the controller; until then, purchase and price calls start Init again
 * and return early. A purchase or restore shows a loading overlay, sets m_IsPurchasing and starts
 * a 10-second timeout. Success, failure or timeout closes the overlay, and DelayShowPause clears
 * the flag 3 seconds later. Timers are keyed in CoroutineManager, so a new one replaces an old one
 * with the same key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using System;

/// <summary>
/// A plain object, not a MonoBehaviour, so its timers run through CoroutineManager.
/// </summary>
public class IAPManager : IStoreListener
{
    private static IAPManager m_Instance;
    public static IAPManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new IAPManager();
            }
            return m_Instance;
        }
    }

    bool m_Inited = false;
    IStoreController m_controller;
    IExtensionProvider m_extensions;
    /// <summary>
    /// While true, GameManager.OnApplicationPause does not open the pause window, so a pause during
    /// the store flow leaves the game running.
    /// </summary>
    internal bool m_IsPurchasing = false;

    public void Init()
    {
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        string[] Names = Enum.GetNames(typeof(ProductName));
        for (int i = 0; i < Names.Length; i++)
        {
            builder.AddProduct(Names[i], ProductType.NonConsumable);
        }

        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// If the store is not ready yet, this only retries Init and the purchase is not started; the
    /// player has to ask again.
    /// </summary>
    public void BuyProduct(string ProductId)
    {
        if (!m_Inited)
        {
            Init();
            return;
        }
        UIRoot.Instance.ShowTransLoading();
        // Cancels a pending 3-second clear from an earlier purchase, so it cannot reset
        // m_IsPurchasing during this one.
        CoroutineManager.Instance.RemoveCoroutine("DelayShowPause");
        CoroutineManager.Instance.AddCoroutine("PurchaseTimer", PurchaseTimer());
        m_IsPurchasing = true;

        m_controller.InitiatePurchase(ProductId);
    }

    public string GetProdectPrice(string ProductId)
    {
        if (!m_Inited)
        {
            Init();
            return "???";
        }

        // Returns the localized price of the product whose id equals ProductId, or "???" when none
        // matches.
        Product[] Products = m_controller.products.all;
        for (int i = 0; i < Products.Length; i++)
        {
            if (Products[i].definition.id.Equals(ProductId))
            {
                return Products[i].metadata.localizedPriceString;
            }
        }

        return "???";
    }

    public void RestoreTransaction()
    {
        UIRoot.Instance.ShowTransLoading();
        CoroutineManager.Instance.RemoveCoroutine("DelayShowPause");
        CoroutineManager.Instance.AddCoroutine("PurchaseTimer", PurchaseTimer());
        m_IsPurchasing = true;
        // Restores through the Apple store extension, and the callback reports success or failure
        // as floating text.
        m_extensions.GetExtension<IAppleExtensions>().RestoreTransactions(result =>
        {
            UIRoot.Instance.CloseLoading(true);
            if (result)
            {                
                UIRoot.Instance.ShowFloatingText(LanguageID.RestoreSuccess);
            }
            else
            {
                UIRoot.Instance.ShowFloatingText(LanguageID.RestoreFailed);
            }
            CoroutineManager.Instance.AddCoroutine("DelayShowPause", DelayShowPause());
        });
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_controller = controller;
        m_extensions = extensions;
        m_Inited = true;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        m_Inited = false;
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // Product ids are the ProductName enum names; any other id still gets the success message
        // without granting anything.
        if (e.purchasedProduct.definition.id.Equals(ProductName.get_answers.ToString()))
        {
            GameDataManager.GetAllAnswer = true;
        }
        else if (e.purchasedProduct.definition.id.Equals(ProductName.remove_ad.ToString()))
        {
            GameDataManager.RemoveAd = true;
            AdManager.Instance.HideBannerDown();
            AdManager.Instance.HideBannerMed();
        }
        CoroutineManager.Instance.RemoveCoroutine("PurchaseTimer");
        CoroutineManager.Instance.AddCoroutine("DelayShowPause", DelayShowPause());

        UIRoot.Instance.CloseLoading(true);        
        UIRoot.Instance.ShowFloatingText(LanguageID.PurchaseSuccess);

        // Complete tells Unity IAP the purchase has been processed, so it is not delivered again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        CoroutineManager.Instance.RemoveCoroutine("PurchaseTimer");
        CoroutineManager.Instance.AddCoroutine("DelayShowPause", DelayShowPause());

        UIRoot.Instance.CloseLoading(true);
        UIRoot.Instance.ShowFloatingText(LanguageID.PurchaseFailed);
    }

    private IEnumerator PurchaseTimer()
    {
        // Ten seconds without a store answer shows a connection error; the purchase itself is not
        // cancelled.
        yield return new WaitForSeconds(10);
        WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowConnectionFailed();
        UIRoot.Instance.CloseLoading(true);
        CoroutineManager.Instance.AddCoroutine("DelayShowPause", DelayShowPause());
    }

    private IEnumerator DelayShowPause()
    {
        yield return new WaitForSeconds(3);
        m_IsPurchasing = false;
    }
}
