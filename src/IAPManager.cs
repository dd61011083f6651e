using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.Advertisements;
using TapjoyUnity;
public class IAPManager : IStoreListener
{
  private const string OFFERWALL_ID = "FreeGemma";
  //Product Constants
  public const string kPG1 = "com.sellebex.tapcreo.pg.1";
  public const string kPG5 = "com.sellebex.tapcreo.pg.5";
  public const string kPG10 = "com.sellebex.tapcreo.pg.10";
  public const string kPG20 = "com.sellebex.tapcreo.pg.20";
  public const string kPG50 = "com.sellebex.tapcreo.pg.50";
  public const string kPG100 = "com.sellebex.tapcreo.pg.100";

  public TJPlacement offerwall;
  IStoreController m_StoreController;
  IExtensionProvider m_StoreExtensionProvider;
  //Store Error 
  private const int NOT_INITIALIZED = 0;
  private const int NOT_AVAILABLE = 1;
  private static IAPManager instance;
  private CrossPlatformValidator validator;
  //The offerwall balance being spent, credited when the spend succeeds
  private int offerwallSpend;
  //The store's entries bought with money, and the product of each
  private static readonly Dictionary<EStore_Items, string> storeProducts = new Dictionary<EStore_Items, string>
  {
    { EStore_Items.PRIME_GEMMA, kPG1 }, { EStore_Items.FEW_PRIME_GEMMA, kPG5 }, { EStore_Items.SOME_PRIME_GEMMA, kPG10 },
    { EStore_Items.MANY_PRIME_GEMMA, kPG20 }, { EStore_Items.PILES_OF_PRIME_GEMMA, kPG50 }
  };
  public IAPManager()
  {
    validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);
  }
  public static IAPManager GetInstance()
  {
    if (instance == null)
    {
      instance = new IAPManager();
    }
    return instance;
  }

    /// <summary>
    /// Does the initialization of both Tapjoy and the IAPManager.<para/>
    /// The IAP Manager is later used for initializing purchases while the Tapjoy Manager is used for initializing the OfferWall.
    /// </summary>
  public void InitializeManager()
  {
    // The store is set up only once, but InitializeTapjoy runs on every call and adds its event
    // handlers again, so a second call would run each handler twice.
    if (m_StoreController == null)
    {
      InitializePurchasing();
    }

    InitializeTapjoy();
  }

  /// <summary>
  /// Does initialization for the Tapjoy Manager. Also attaches the required event handlers used in running this plugin.
  /// </summary>
  void InitializeTapjoy()
  {
    offerwall = TJPlacement.CreatePlacement(OFFERWALL_ID);
    TJPlacement.OnRequestSuccess += OnRequestSuccess;
    TJPlacement.OnRequestFailure += OnRequestFailure;
    TJPlacement.OnRewardRequest += OnRewardRequest;
    TJPlacement.OnContentReady += OnContentReady;
    TJPlacement.OnContentShow += OnContentShow;
    TJPlacement.OnContentDismiss += OnContentDismiss;
    TJPlacement.OnContentShow += onContentShow;
    TJPlacement.OnContentDismiss += onContentDismiss;
    // The balance handler grants currency, so handlers must be attached before GetCurrencyBalance
    // is called.
    Tapjoy.OnGetCurrencyBalanceResponse += OnGetCurrencyBalanceResponse;
    Tapjoy.OnGetCurrencyBalanceResponseFailure += OnGetCurrencyBalanceResponseFailure;
    Tapjoy.OnSpendCurrencyResponse += OnSpendCurrencyResponse;
    Tapjoy.OnSpendCurrencyResponseFailure += OnSpendCurrencyResponseFailure;
    Tapjoy.GetCurrencyBalance();
  }

  void InitializePurchasing()
  {
    // If we have already connected to Purchasing ...
    if (IsInitialized())
    {
      // ... we are done here.
      return;
    }
    //Generate builder with specified product IDs 
    var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

    // Add a product to sell / restore by way of its identifier, associating the general identifier
    // with its store-specific identifiers.
    builder.AddProduct(kPG1, ProductType.Consumable);
    builder.AddProduct(kPG5, ProductType.Consumable);
    builder.AddProduct(kPG10, ProductType.Consumable);
    builder.AddProduct(kPG20, ProductType.Consumable);
    builder.AddProduct(kPG50, ProductType.Consumable);
    builder.AddProduct(kPG100, ProductType.Consumable);
    // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
    // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
    UnityPurchasing.Initialize(this, builder);
  }

  bool IsInitialized()
  {
    // Only say we are initialized if both the Purchasing references are set.
    return m_StoreController != null && m_StoreExtensionProvider != null;
  }

  public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
  {
    // Product metadata is added to the shop data before the controller is stored; if a key is
    // already present, Add throws and the controller is never stored.
    foreach (Product product in controller.products.all)
    {
      GameManager.GetInstance().GetShopProductData().Add(product.definition.id, product.metadata);
    }
    // Purchasing has succeeded initializing. Collect our Purchasing references.
    m_StoreController = controller;
    // Overall Purchasing system, configured with products for this application.
    m_StoreExtensionProvider = extensions;
  }

  public void OnInitializeFailed(InitializationFailureReason error)
  {
    // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
    Debug.LogError("OnInitializeFailed InitializationFailureReason:" + error);
  }

  public void OpenStore()
  {
    AnalyticsManager.GetInstance().TrackStoreEntrance();
  }

  /// <summary>
  /// Buys a store entry: a gem pack with money, through the store; anything else with gems (PG),
  /// granting its summon or item. False when the gems fall short of its cost.
  /// </summary>
  public bool BuyStoreItem(EStore_Items pEntry)
  {
    if (storeProducts.ContainsKey(pEntry))
    {
      BuyProductID(storeProducts[pEntry]);
      return true;
    }
    ShopItem entry = new ShopItem(pEntry);
    if (CurrencyManager.GetInstance().GetCurrency("PG") < entry.GetCost())
    {
      return false;
    }
    CurrencyManager.GetInstance().AddCurrency("PG", -entry.GetCost());
    if (entry.GetItem() == ShopItem.SUMMON)
    {
      CreoSummon.GetInstance().setupSummon(pEntry == EStore_Items.ALT_CREO_SUMMON, pEntry == EStore_Items.CREO_SUMMON_PLUS);
    }
    else
    {
      InventoryManager.GetInstance().addItemToInventory(EItem_ID_Helper.ValueOf(entry.GetItem()), 1);
    }
    AnalyticsManager.GetInstance().TrackStorePurchase(pEntry);
    return true;
  }

  // This will signal to the store that user is trying to buy a product, which will result in either 
  // calling OnPurchaseSuccess or OnPurchaseFailed
  public void BuyProductID(string productId)
  {
    //Ensure purchasing is initialized.
    if (IsInitialized())
    {
      // WithID returns null for an unknown ID, and that case is reported as NOT_AVAILABLE.
      Product product = m_StoreController.products.WithID(productId);

      if (product != null && product.availableToPurchase)
      {
        m_StoreController.InitiatePurchase(product);
      }
      else
      {
        // ... report the product look-up failure situation
        MessagePurchaseFailed(NOT_AVAILABLE);
      }
    }
    else
    {
      // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or
      // retrying initiailization.
      MessagePurchaseFailed(NOT_INITIALIZED);
    }
  }

  public void RestorePurchases()
  {
    // If Purchasing has not yet been set up ...
    if (!IsInitialized())
    {
      // ... stop restoring.
      return;
    }
    // If we are running on an Apple device ... 
    if (Application.platform == RuntimePlatform.IPhonePlayer ||
      Application.platform == RuntimePlatform.OSXPlayer)
    {
      // Begin the process of fetching latest receipt data from Apple's
      // servers, and attempt to restore previous transactions. 
      IAppleExtensions apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
      // Restored consumables come back through ProcessPurchase; the result flag is not used here.
      apple.RestoreTransactions((bool result) =>
      {
      });
    }
  }

  public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs pPurchase)
  {
    // Receipts are validated only on iOS, macOS and Android; other platforms, such as the editor,
    // skip straight to granting currency.
    if (Application.platform == RuntimePlatform.IPhonePlayer ||
    Application.platform == RuntimePlatform.OSXPlayer ||
    Application.platform == RuntimePlatform.Android)
    {
      try
      {
        // On Google Play, result has a single product ID.
        // On Apple stores, receipts contain multiple products.
        IPurchaseReceipt[] result = validator.Validate(pPurchase.purchasedProduct.receipt);
        // For informational purposes we list the receipt(s)
        foreach (IPurchaseReceipt productReceipt in result)
        {

          GooglePlayReceipt google = productReceipt as GooglePlayReceipt;
          if (null != google)
          {
            // Google and Apple receipts are tracked the same way; an Apple receipt holding several
            // products logs one transaction for each.
            AnalyticsManager.GetInstance().TrackPurchases(productReceipt.productID,
              pPurchase.purchasedProduct.metadata.localizedPrice,
              pPurchase.purchasedProduct.metadata.isoCurrencyCode,
              pPurchase.purchasedProduct.receipt, null);
          }

          AppleInAppPurchaseReceipt apple = productReceipt as AppleInAppPurchaseReceipt;

          if (null != apple)
          {
            AnalyticsManager.GetInstance().TrackPurchases(productReceipt.productID,
              pPurchase.purchasedProduct.metadata.localizedPrice,
              pPurchase.purchasedProduct.metadata.isoCurrencyCode,
              pPurchase.purchasedProduct.receipt, null);
          }
        }
      }
      catch (IAPSecurityException)
      {
        Debug.LogError("Invalid receipt, not unlocking content");
        // Returning Complete ends the transaction for an invalid receipt, so it is not delivered
        // again and no currency is granted.
        return PurchaseProcessingResult.Complete;
      }
    }
    // Pack amounts: 100, 550, 1300, 2800, 7200 and 15000 PG. An unknown product ID returns
    // Pending, so the store will deliver it again.
    switch (pPurchase.purchasedProduct.definition.id)
    {
      case kPG1:
        CurrencyManager.GetInstance().AddCurrency("PG", 100);
        break;
      case kPG5:
        CurrencyManager.GetInstance().AddCurrency("PG", 550);
        break;
      case kPG10:
        CurrencyManager.GetInstance().AddCurrency("PG", 1300);
        break;
      case kPG20:
        CurrencyManager.GetInstance().AddCurrency("PG", 2800);
        break;
      case kPG50:
        CurrencyManager.GetInstance().AddCurrency("PG", 7200);
        break;
      case kPG100:
        CurrencyManager.GetInstance().AddCurrency("PG", 15000);
        break;
      default:
        return PurchaseProcessingResult.Pending;
    }
    // Only granted purchases reach this line and are reported to Tapjoy.
    Tapjoy.TrackPurchase(pPurchase.purchasedProduct.metadata.localizedTitle, pPurchase.purchasedProduct.metadata.isoCurrencyCode, Convert.ToDouble(pPurchase.purchasedProduct.metadata.localizedPrice), null);
    return PurchaseProcessingResult.Complete;
  }

  public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
  {

    if (failureReason == PurchaseFailureReason.PurchasingUnavailable)
    {
      Debug.LogError("IAP may be disabled in device settings.");
    }
  }

  public void OnRewardRequest(TJPlacement pPlacement, TJActionRequest pRequest, string pCurrency, int pAmount)
  {
  }

  /// <summary>
  /// Content is shown as soon as it is ready, so RequestContent in ShowOfferwall opens the wall by
  /// itself.
  /// </summary>
  public void OnContentReady(TJPlacement pPlacement)
  {
    //If Show Content is bypassed, had to put this in. Should not bypass
    pPlacement.ShowContent();
  }

  /// <summary>
  /// Game sound pauses while the offerwall is shown.
  /// </summary>
  public void onContentShow(TJPlacement placement)
  {
    SoundManager.GetInstance().Pause();
  }

  public void onContentDismiss(TJPlacement placement)
  {
    SoundManager.GetInstance().Unpause();
    Tapjoy.GetCurrencyBalance();
  }

  /// <summary>
  /// The whole Tapjoy balance is spent and credited as PG once the spend succeeds; balances that
  /// arrive while a spend is pending are not spent again.
  /// </summary>
  public void OnGetCurrencyBalanceResponse(string currencyName, int balance)
  {
    if (balance <= 0 || offerwallSpend > 0)
    {
      return;
    }
    offerwallSpend = balance;
    Tapjoy.SpendCurrency(balance);
  }

  public void OnSpendCurrencyResponse(string currencyName, int balance)
  {
    CurrencyManager.GetInstance().AddCurrency("PG", offerwallSpend);
    offerwallSpend = 0;
  }

  public void OnSpendCurrencyResponseFailure(string error)
  {
    offerwallSpend = 0;
  }

  public void OnGetCurrencyBalanceResponseFailure(string error)
  {
    Debug.LogError("C#: HandleGetCurrencyBalanceResponseFailure: " + error);
  }

  public void OnRequestSuccess(TJPlacement pPlacement)
  {

  }

  public void OnRequestFailure(TJPlacement placement, string error)
  {

  }

  /// <summary>
  /// These are the handlers actually attached, and each one requests the balance again.
  /// </summary>
  public void OnContentShow(TJPlacement placement)
  {
    Tapjoy.GetCurrencyBalance();
  }

  public void OnContentDismiss(TJPlacement placement)
  {
    Tapjoy.GetCurrencyBalance();
  }

  /// <summary>
  /// Shows an advertisement for unity
  /// </summary>
  public void ShowRewardedAd()
  {
    if (Advertisement.IsReady("rewardedVideo"))
    {
      //Analytics
      AnalyticsManager.GetInstance().TrackAdWatch();
      var options = new ShowOptions { resultCallback = HandleShowResult };
      Advertisement.Show("rewardedVideo", options);
      RewardManager.GetInstance().AdPanel.SetActive(true);
    }
  }
  void HandleShowResult(ShowResult result)
  {
    switch (result)
    {
      case ShowResult.Finished:
        RewardManager.GetInstance().giveAdReward();
        //PATCH for bug
        RewardManager.GetInstance().AdPanel.SetActive(false);
        break;
      case ShowResult.Skipped:
        // Clears any pending faint or item reward flags so a skipped or failed ad grants nothing.
        RewardManager.GetInstance().faintReward = false;
        RewardManager.GetInstance().itemReward = false;
        RewardManager.GetInstance().AdPanel.SetActive(false);
        break;
      case ShowResult.Failed:
        Debug.LogError("The ad failed to be shown.");
        RewardManager.GetInstance().faintReward = false;
        RewardManager.GetInstance().itemReward = false;
        RewardManager.GetInstance().AdPanel.SetActive(false);
        break;
    }
  }

  internal void ShowOfferwall()
  {
    if (offerwall == null)
    {
      offerwall = TJPlacement.CreatePlacement(OFFERWALL_ID);
    }
    offerwall.RequestContent();
    Tapjoy.GetCurrencyBalance();
  }

  /// <summary>
  /// Both error codes are currently ignored, so failures give the user no feedback.
  /// </summary>
  private void MessagePurchaseFailed(int pErrorCode)
  {
    switch (pErrorCode)
    {
      case NOT_INITIALIZED:
        break;
      case NOT_AVAILABLE:
        break;
      default: break;
    }
  }
}
