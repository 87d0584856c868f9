using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Unity-side bridge to the Android activity. Calls go out by Java method name, and results come
/// back as strings to the lowercase on* methods below.
/// </summary>
public class VelrovoGoogleIAB : MonoBehaviour
{
	/// <summary>
	/// Positive codes come from Google billing. Helper codes are negative and start at -1000. Both
	/// arrive through OnError.
	/// </summary>
	public static int BILLING_RESPONSE_RESULT_OK = 0;
	public static int BILLING_RESPONSE_RESULT_USER_CANCELED = 1;
	public static int BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE = 3;
	public static int BILLING_RESPONSE_RESULT_ITEM_UNAVAILABLE = 4;
	public static int BILLING_RESPONSE_RESULT_DEVELOPER_ERROR = 5;
	public static int BILLING_RESPONSE_RESULT_ERROR = 6;
	public static int BILLING_RESPONSE_RESULT_ITEM_ALREADY_OWNED = 7;
	public static int BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED = 8;

	public static int IABHELPER_ERROR_BASE = -1000;
	public static int IABHELPER_REMOTE_EXCEPTION = -1001;
	public static int IABHELPER_BAD_RESPONSE = -1002;
	public static int IABHELPER_VERIFICATION_FAILED = -1003;
	public static int IABHELPER_SEND_INTENT_FAILED = -1004;
	public static int IABHELPER_USER_CANCELLED = -1005;
	public static int IABHELPER_UNKNOWN_PURCHASE_RESPONSE = -1006;
	public static int IABHELPER_MISSING_TOKEN = -1007;
	public static int IABHELPER_UNKNOWN_ERROR = -1008;
	public static int IABHELPER_SUBSCRIPTIONS_NOT_AVAILABLE = -1009;
	public static int IABHELPER_INVALID_CONSUMPTION = -1010;
	public static int IABHELPER_ERROR_RECOVERY_PURCHASE = -1011;

	public static string RESPONSE_CODE = "RESPONSE_CODE";
	public static string RESPONSE_GET_SKU_DETAILS_LIST = "DETAILS_LIST";
	public static string RESPONSE_BUY_INTENT = "BUY_INTENT";
	public static string RESPONSE_INAPP_PURCHASE_DATA = "INAPP_PURCHASE_DATA";
	public static string RESPONSE_INAPP_SIGNATURE = "INAPP_DATA_SIGNATURE";
	public static string RESPONSE_INAPP_ITEM_LIST = "INAPP_PURCHASE_ITEM_LIST";
	public static string RESPONSE_INAPP_PURCHASE_DATA_LIST = "INAPP_PURCHASE_DATA_LIST";
	public static string RESPONSE_INAPP_SIGNATURE_LIST = "INAPP_DATA_SIGNATURE_LIST";
	public static string INAPP_CONTINUATION_TOKEN = "INAPP_CONTINUATION_TOKEN";

	public string GAME_ID = "0000";
	public string FREE_GAME = "0";
	public string CHARGE_GAME = "1";

	private static VelrovoGoogleIAB _instance;

	private AndroidJavaClass unityJavaActClass = null;
	private AndroidJavaObject unityJavaObject = null;
	private AndroidJavaObject velrovoGoogleJavaObject = null;
	private string[] skuCodes;

	/// <summary>
	/// Uses an instance already in the scene if there is one; otherwise it creates one that
	/// survives scene loads. An instance found in the scene is not marked DontDestroyOnLoad here.
	/// </summary>
	public static VelrovoGoogleIAB Instance
	{
		get
		{
			if(null == _instance)
			{
				_instance = FindObjectOfType<VelrovoGoogleIAB>();
				if(!_instance)
				{
					GameObject container = new GameObject();
					container.name = "VelrovoGoogleIAB";
					_instance = container.AddComponent(typeof(VelrovoGoogleIAB)) as VelrovoGoogleIAB;
					DontDestroyOnLoad(container);
				}
			}
			return _instance;
		}
	}

	void Awake()
	{
		// JNI calls need the calling thread attached to the Java VM.
		AndroidJNI.AttachCurrentThread();
	}
	
	/// <summary>
	/// The activity is fetched once and cached. The listener name is sent only then, so renaming
	/// this GameObject later is not passed on.
	/// </summary>
	AndroidJavaObject GetVelrovoGoogleJavaObject()
	{
		if (velrovoGoogleJavaObject == null)
		{
			unityJavaActClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			velrovoGoogleJavaObject = unityJavaActClass.GetStatic<AndroidJavaObject>("currentActivity");
			velrovoGoogleJavaObject.Call("SetEventListenerObjectName",name);
		}
		return velrovoGoogleJavaObject;
	}

	/// <summary>
	/// Initialize the specified gameID, isFreeGame, itemCodes and isDebugMode.
	/// </summary>
	/// <param name="gameID">Game ID.</param>
	/// <param name="isFreeGame">If set to <c>true</c> is free game.</param>
	/// <param name="isDebugMode">If set to <c>true</c> is debug mode.</param>
	/// <param name="itemCodes">Item codes. implode(',')</param>
	public void Initialize(int gameID,  bool isFreeGame, bool isDebugMode, string itemCodes, bool isUseVerifySvr)
	{
		// The order of skuCodes must match the order of the '@'-separated prices in
		// onRecivedSKUPrice.
		skuCodes = itemCodes.Split(',');
		// The method name string must match the Java method exactly. gameID is sent as a string.
		GetVelrovoGoogleJavaObject().Call("Initilaize",gameID+"",isFreeGame,isDebugMode,itemCodes, isUseVerifySvr);
	}

	/// <summary>
	/// Checks the recovery purchase.
	/// </summary>
	public void CheckRecoveryPurchase()
	{
		GetVelrovoGoogleJavaObject().Call("CheckRecoveryPurchase");
	}

	/// <summary>
	/// Purchases the item.
	/// </summary>
	/// <param name="itemCode">Item code.</param>
	public void PurchaseItem(string itemCode)
	{
		GetVelrovoGoogleJavaObject().Call("PurchaseItem",itemCode);
	}

	/// <summary>
	/// Requests the item price.
	/// </summary>
	public void RequestItemPrice()
	{
		GetVelrovoGoogleJavaObject().Call("RequestSKUPrices");
	}

	/// <summary>
	/// Raises the recovery purchase start event.
	/// </summary>
	/// <param name="itemCode">Item code.</param>
	void onRecoveryPurchaseStart(string itemCode)
	{
		// The event fields default to empty delegates, so these forwards need no null check;
		// assigning null to one would make its forward throw.
		OnRecoveryPurchaseStart(itemCode);
	}
	
	/// <summary>
	/// Raises the setup finished event.
	/// </summary>
	/// <param name="resultCode">Result code.</param>
	void onSetupFinished(string resultCode)
	{
		// int.Parse throws on a non-numeric or empty string.
		OnSetupFinished(int.Parse(resultCode));
	}
	
	/// <summary>
	/// Raises the recived SKU price event.
	/// </summary>
	/// <param name="skuPricese">Sku pricese.</param>
	void onRecivedSKUPrice(string skuPricese)
	{
		Debug.Log(skuPricese);
		string[] splitDatas = skuPricese.Split('@');
		for(int i = 0; i < skuCodes.Length; i++)
		{
			itemPrices.Add(skuCodes[i],splitDatas[i]);
		}
		
		OnRecivedSKUPrice(skuPricese);
	}
	
	/// <summary>
	/// Raises the purchase start event.
	/// </summary>
	/// <param name="itemCode">Item code.</param>
	void onPurchaseStart(string itemCode)
	{
		OnPurchaseStart(itemCode);
	}
	
	/// <summary>
	/// Raises the error event.
	/// </summary>
	/// <param name="errorCode">Error code.</param>
	void onError(string errorCode)
	{
		// Same parsing rule as onSetupFinished; the result is one of the codes above.
		OnError(int.Parse(errorCode));
	}
	
	/// <summary>
	/// Raises the purchase finished event.
	/// </summary>
	/// <param name="skuID">Sku ID.</param>
	void onPurchaseFinished(string skuID)
	{
		OnPurchaseFinished(skuID);
	}
	
	/// <summary>
	/// Raises the message event.
	/// </summary>
	/// <param name="messageWhat">Message what.</param>
	void onMessage(string messageWhat)
	{
		OnMessage(messageWhat);
	}

	/// <summary>
	/// IAB 환경설정 후 응답으로 받는 이벤트
	/// Occurs when on setup finished.
	/// </summary>
	public Action<int> OnSetupFinished = delegate { };
	/// <summary>
	/// 상품 가격을 받았을 경우 받는 이벤트
	///  Occurs when on recived SKU price.
	/// </summary>
	public Action<string> OnRecivedSKUPrice = delegate { };
	/// <summary>
	/// 미지급 상품확인을 시작할 경우 받는 이벤트
	/// Occurs when on recovery purchase start.
	/// </summary>
	public Action<string> OnRecoveryPurchaseStart = delegate { };
	
	/// <summary>
	/// IAB 환경설정과 상품지급 완료 여부를 체크 후 초기화가 완료되었을 경우 받는 이벤트
	/// Occurs when on initialized end setup.
	/// </summary>
	public Action OnInitializedEndSetup = delegate { };
	/// <summary>
	/// 상품 구매영수증 확인 시작했을 경우 받는 이벤트
	///  Occurs when on purchase start.
	/// </summary>
	public Action<string> OnPurchaseStart = delegate { };
	/// <summary>
	/// 상품구매영수증 확인이 성공했을 경우 받는 이벤트
	/// Occurs when on purchase finished.
	/// </summary>
	public Action<string> OnPurchaseFinished = delegate { };
	/// <summary>
	/// 오류 상태에서 받는 이벤트
	/// Occurs when on error.
	/// </summary>
	public Action<int> OnError = delegate { };
	/// <summary>
	/// UI Debug를 출력할 경우 받는 이벤트
	/// Occurs when on message.
	/// </summary>
	public Action<string> OnMessage = delegate { };
	
	/// <summary>
	/// Filled only by onRecivedSKUPrice, keyed by SKU code.
	/// </summary>
	public Dictionary<string,string> itemPrices = new Dictionary<string, string>();
}
