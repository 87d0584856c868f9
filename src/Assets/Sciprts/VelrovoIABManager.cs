/*
 * Wraps the billing bridge as a singleton. Initialize connects this class's handlers to the
 * bridge's events and starts setup. A successful setup requests item prices, and the arrival of
 * prices marks the manager initialized. A purchase stores success, fail and cancel callbacks,
 * which the bridge's finish or error events later run and clear. Recovery checks run only after
 * initialization and one at a time, and each recovered item is passed to IAPManager.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class VelrovoIABManager : MonoBehaviour
{
    public IAPManager _iapManager;
    private static VelrovoIABManager _instance;
    private ShopData purchaseShopData;
    private PackageData purchasePackageData;
    private Action successCallback;
    private Action failCallback;
    private Action cancelCallback;
    private VelrovoGoogleIAB velrovoIAB;
    private bool isInitialized = false;
    private bool isRecoveryStart = false;
    private string itemIDs = string.Empty;

    /// <summary>
    /// Uses an instance already in the scene, or else creates one on a new GameObject that persists
    /// across scene loads.
    /// </summary>
    public static VelrovoIABManager Instance
    {
        get
        {
            if (null == _instance)
            {
                _instance = FindObjectOfType<VelrovoIABManager>();
                if (!_instance)
                {
                    GameObject container = new GameObject("VelrovoIABManager");
                    _instance = container.AddComponent(typeof(VelrovoIABManager)) as VelrovoIABManager;
                    DontDestroyOnLoad(container);
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Initialize IAB and Collect String Format : {"itemId_1","itemId_2","itemId_3"}
    /// </summary>

    public void Initialize()
    {
        // isInitialized becomes true only when prices arrive, so a repeat call before that
        // connects the handlers again and reruns setup.
        if (isInitialized)
        {
            return;
        }

        velrovoIAB = VelrovoGoogleIAB.Instance;
        // The list is comma-separated, and the bridge pairs each price it receives with these ids
        // in this order.
        itemIDs = "cbking_iap_01,cbking_iap_02,cbking_iap_03,cbking_iap_04";

        velrovoIAB.OnSetupFinished = OnSetupFinished;
        velrovoIAB.OnPurchaseStart = OnPurchaseStart;
        velrovoIAB.OnError = OnError;
        velrovoIAB.OnPurchaseFinished = OnPurchaseFinished;
        velrovoIAB.OnMessage = OnMessage;
        velrovoIAB.OnRecivedSKUPrice = OnRecivedSKUPrice;
        velrovoIAB.OnRecoveryPurchaseStart = OnRecoveryPurchaseStart;
        // 마지막 verifyInAppPurchase : 보안과 유효성 검사를 위해 Velrovo 서버 경유 옵션
        velrovoIAB.Initialize(1268, true, false, itemIDs, true);
    }

    public void OnSetupFinished(int retCode)
    {
        Debug.Log("Ready GoogleIAB");
        // A non-OK code is only logged; prices are requested only after a successful setup while
        // not yet initialized.
        if (VelrovoGoogleIAB.BILLING_RESPONSE_RESULT_OK != retCode)
        {
            Debug.Log("UnknownError");
        }
        else
        {
            if (!isInitialized)
            {
                velrovoIAB.RequestItemPrice();
            }
        }
    }

    public void CheckRecoveryPurchase()
    {
        // isRecoveryStart stops overlapping checks; it is cleared by an empty item code or by any
        // error.
        if (!isInitialized || isRecoveryStart)
        {
            return;
        }
        Debug.Log("Check Recovery Purchase");
        isRecoveryStart = true;
        velrovoIAB.CheckRecoveryPurchase();
    }

    public void OnRecoveryPurchaseStart(string itemCode)
    {
        // An empty code ends the recovery check; otherwise the item goes to IAPManager and the
        // flag stays set.
        if (itemCode.Length == 0)
        {
            isRecoveryStart = false;
            return;
        }
        Debug.Log("OnRecoveryPurchaseStart > " + itemCode);
        _iapManager.RecoveryPurchase(itemCode);
    }

    public void OnBuyItem(ShopData shopData, Action successCallback, Action failCallback, Action cancelCallback)
    {
        // Only one purchase is tracked, so a second call before the first resolves overwrites the
        // stored item and callbacks.
        purchaseShopData = shopData;
        this.successCallback = successCallback;
        this.failCallback = failCallback;
        this.cancelCallback = cancelCallback;

        velrovoIAB.PurchaseItem(purchaseShopData.itemId);
    }

    public void OnError(int errorCode)
    {
        // User cancellation runs the cancel callback; every other code, such as
        // IABHELPER_UNKNOWN_ERROR, runs the fail callback.
        if (errorCode == VelrovoGoogleIAB.IABHELPER_USER_CANCELLED)
        {
            if (cancelCallback != null)
            {
                cancelCallback();
                this.successCallback = null;
                this.failCallback = null;
                this.cancelCallback = null;
            }
        }
        else
        {
            if (failCallback != null)
            {
                failCallback();
                this.successCallback = null;
                this.failCallback = null;
                this.cancelCallback = null;
            }
        }


        // The purchase data and the recovery flag are reset on every error, even when no callback
        // was stored.
        purchaseShopData = null;
        purchasePackageData = null;
        isRecoveryStart = false;

        Debug.Log("Error VelrovoIAB : " + errorCode);
    }

    public void OnPurchaseStart(string itemCode)
    {
        Debug.Log("OnPurchaseStart : " + itemCode);
    }

    public void OnMessage(string messageWhat)
    {
        Debug.Log("OnMessage : " + messageWhat);
    }

    public void OnRecivedSKUPrice(string skuPricese)
    {
        // The arrival of prices, not setup, is what allows CheckRecoveryPurchase to proceed.
        isInitialized = true;
        Debug.Log("OnRecivedSKUPrice : " + skuPricese);
    }

    public void OnPurchaseFinished(string skuID)
    {
        // Runs the stored success callback once, then clears the success and fail callbacks.
        if (successCallback != null)
        {
            successCallback();
            this.successCallback = null;
            this.failCallback = null;
        }
    }
}
