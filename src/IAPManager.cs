/*
 * Connects the game to Unity IAP: on Start it registers six consumable coin products and begins
 * store initialization, then handles the store's callbacks. A purchase flows from OnPurchase,
 * which logs a charge request to analytics and asks the store controller to buy, to
 * ProcessPurchase. The store calls ProcessPurchase on success, and it logs the charge and credits
 * coins from the matching GlobalConfig row. _OrderID is the state the two share, and no purchase
 * is started until OnInitialized has stored the controller.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : MonoBehaviour, IStoreListener
{
    #region Property

    /// <summary>
    /// Assigned in Start, so it is null until this component's Start has run.
    /// </summary>
    public static IAPManager Instance;
    private IStoreController _StoreController;
    private IExtensionProvider _StoreExtensionProvider;
    public System.Action<string> PaySuccess;
    /// <summary>
    /// Order ID of the most recent OnPurchase call. ProcessPurchase reports success against this
    /// value, so it matches only the purchase started last.
    /// </summary>
    private string _OrderID = string.Empty;

    /// <summary>
    /// Each of these must also appear as a ProductID in the config's coin table, because both
    /// purchase paths look up the coin row by it and use the result without a null check.
    /// </summary>
    public static class IAPId
    {
        public const string COIN_1 = "com.valsaro.xnooker.0";
        public const string COIN_2 = "com.valsaro.xnooker.2";
        public const string COIN_3 = "com.valsaro.xnooker.3";
        public const string COIN_4 = "com.valsaro.xnooker.4";
        public const string COIN_5 = "com.valsaro.xnooker.5";
        public const string COIN_6 = "com.valsaro.xnooker.6";
    }

    #endregion


    void Start()
    {
        Debugger.Log("开始初始化IAPManager");
        Instance = this;

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(IAPId.COIN_1, ProductType.Consumable);
        builder.AddProduct(IAPId.COIN_2, ProductType.Consumable);
        builder.AddProduct(IAPId.COIN_3, ProductType.Consumable);
        builder.AddProduct(IAPId.COIN_4, ProductType.Consumable);
        builder.AddProduct(IAPId.COIN_5, ProductType.Consumable);
        builder.AddProduct(IAPId.COIN_6, ProductType.Consumable);

        Debugger.Log("IAPManager添加成功");
        // Initialization is asynchronous; the store later calls OnInitialized or
        // OnInitializeFailed on this object.
        UnityPurchasing.Initialize(this, builder);
        Debugger.Log("初始化IAPManager");
    }

    /// <summary>
    /// Storing the controller and extensions here is what makes IsInitialized return true.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debugger.Log("初始化IAPManager成功");
        _StoreController = controller;
        _StoreExtensionProvider = extensions;
        ViewProductMetadata();
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // After a failure the controller stays null, so every later purchase or restore does
        // nothing.
        Debugger.LogError("StoreController init fail:" + error.ToString());
    }

    public bool IsInitialized()
    {
        // Logs each reference that is still null before reporting readiness.
        if (_StoreController == null)
        {
            Debugger.Log("StoreController_ == null");
        }
        if (_StoreExtensionProvider == null)
        {
            Debugger.Log("StoreExtensionProvider_ == null");
        }

        return _StoreController != null && _StoreExtensionProvider != null;
    }

    private void ViewProductMetadata()
    {
        // Only logs each product's localized title, description and price; nothing is kept.
        if (_StoreController != null)
        {
            Debugger.Log("总商品数" + _StoreController.products.all.Length);
            foreach (Product product in _StoreController.products.all)
            {
                Debugger.Log(product.metadata.localizedTitle);
                Debugger.Log(product.metadata.localizedDescription);
                Debugger.Log(product.metadata.localizedPriceString);
            }
        }
    }

    public ProductMetadata GetProductMetadataByID(string id)
    {
        // Returns null until the store has been initialized.
        if (_StoreController == null)
        {
            return null;
        }

        Product product = _StoreController.products.WithID(id);
        return product.metadata;
    }

    /// <summary>
    /// 购买方法
    /// </summary>
    /// <param name="productId"></param>
    public void OnPurchase(string productId)
    {
        // The current local time in ticks becomes the order ID that is reported to analytics and
        // kept for ProcessPurchase.
        _OrderID = DateTime.Now.Ticks.ToString();
        GameDef.CoinDefine coinDefine = GlobalConfig.GetCoinDefineByProductID(productId);
        // The charge request is reported before the store readiness check, so it is logged even
        // when no purchase is started.
        TDGAManager.Instance.OnChargeRequest(_OrderID, coinDefine.ProductID, coinDefine.Price, coinDefine.Num);
        
        if (IsInitialized())
        {
            Debugger.Log("初始化成功");
            // 通过Purchasing插件获取商品信息
            Product product = _StoreController.products.WithID(productId);
            // If the product is unknown or not purchasable, nothing happens beyond the log lines.
            if (product != null && product.availableToPurchase)
            {
                Debugger.Log("有商品product");
                // 发起购买请求
                _StoreController.InitiatePurchase(productId);
            }
        }
    }

    /// <summary>
    /// Restores only on Apple platforms. Restored transactions arrive through ProcessPurchase like
    /// new purchases.
    /// </summary>
    public void Restore()
    {
        // 如果没有初始化，直接返回
        if (IsInitialized())
        {
            // 如果我们运行在支持的平台
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                //  获取Apple的扩展
                var apple = _StoreExtensionProvider.GetExtension<IAppleExtensions>();
                apple.RestoreTransactions(
                    (bool result) => { Debugger.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore."); });
            }
            // 其他的平台，不支持恢复
        }
    }

    /// <summary>
    /// 处理购买方法
    /// </summary>
    /// <param name="e"></param>
    /// <returns></returns>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // Credits the coins from the purchased product's config row. Returning Complete tells
        // Unity IAP the purchase is finished, so it is not delivered again.
        GameDef.CoinDefine coinDefine = GlobalConfig.GetCoinDefineByProductID(e.purchasedProduct.definition.id);
        TDGAManager.Instance.OnChargeSuccess(_OrderID);
        PlayerSys.Instance.ChangeGold(coinDefine.Num);

        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Only logs the reason; no state is reset and the game is not told of the failure.
    /// </summary>
    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        //不在提示界面App Store内购被禁用的消息
        if (p == PurchaseFailureReason.PurchasingUnavailable)
        {
            Debugger.LogError(" IAP may be disabled in device settings.");
        }
        else if (p == PurchaseFailureReason.ExistingPurchasePending)
        {
            Debugger.LogError(" A purchase was already in progress when a new purchase was requested.");
        }
        else if (p == PurchaseFailureReason.ProductUnavailable)
        {
            Debugger.LogError(" The product is not available to purchase on the store.");
        }
        else if (p == PurchaseFailureReason.SignatureInvalid)
        {
            Debugger.LogError(" Signature validation of the purchase's receipt failed.");
        }
        else if (p == PurchaseFailureReason.UserCancelled)
        {
            Debugger.LogError(" The user opted to cancel rather than proceed with the purchase.");
        }
        else if (p == PurchaseFailureReason.PaymentDeclined)
        {
            Debugger.LogError(" There was a problem with the payment.");
        }
        else if (p == PurchaseFailureReason.Unknown)
        {
            Debugger.LogError(" Unknown problem.");
        }
    }
}
