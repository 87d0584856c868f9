/*
 * Sells four star packs through a purchase-manager singleton that Start initializes. Purchase
 * remembers the chosen index and passes the matching ShopData with success and fail callbacks. On
 * success, that index picks the star amount, a purchase counter kept in ObscuredPrefs is raised,
 * and the sale is logged with an id built from the device id and that counter. RecoveryPurchase
 * grants the same amounts by product id, and GetPrice copies store prices into four Text fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPManager : MonoBehaviour
{
    int buyCount;
    int buyNum;
    public GameManager _gameManager;
    public VelrovoDoor _velrovoDoor;
    public ShopData[] cbking_iap = new ShopData[4];
    public Text[] price;

    // Start is called before the first frame update
    void Start()
    {
        VelrovoIABManager.Instance.Initialize();
    }

    public void GetPrice()
    {
        price[0].text = VelrovoGoogleIAB.Instance.itemPrices["cbking_iap_01"];
        price[1].text = VelrovoGoogleIAB.Instance.itemPrices["cbking_iap_02"];
        price[2].text = VelrovoGoogleIAB.Instance.itemPrices["cbking_iap_03"];
        price[3].text = VelrovoGoogleIAB.Instance.itemPrices["cbking_iap_04"];
    }

    public void Purchase(int num)
    {
        // buyNum must be stored before OnBuyItem because SuccessPurchase reads it later to choose
        // the reward; with num 2, a success grants 2500 stars.
        buyNum = num;
        VelrovoIABManager.Instance.OnBuyItem(cbking_iap[num], SuccessPurchase, FailPurchase, null);
    }

    void SuccessPurchase()
    {
        if (buyNum == 0)
        {
            _gameManager.RewardStar(500);
            // The counter is read back from ObscuredPrefs each time, so it keeps counting across
            // sessions; after the third purchase it is 3 and the logged id ends in _3.
            buyCount = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("BUY_COUNT", 0);
            buyCount++;
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("BUY_COUNT", buyCount);
            _gameManager.googleAnalytics.LogTransaction(_velrovoDoor.uuid12 + "_" + buyCount.ToString(), "star_500", 2f, 0, 0, "USD");
        }
        else if (buyNum == 1)
        {
            _gameManager.RewardStar(1100);
            buyCount = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("BUY_COUNT", 0);
            buyCount++;
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("BUY_COUNT", buyCount);
            _gameManager.googleAnalytics.LogTransaction(_velrovoDoor.uuid12 + "_" + buyCount.ToString(), "star_1100", 3f, 0, 0, "USD");
        }
        else if (buyNum == 2)
        {
            _gameManager.RewardStar(2500);
            buyCount = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("BUY_COUNT", 0);
            buyCount++;
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("BUY_COUNT", buyCount);
            _gameManager.googleAnalytics.LogTransaction(_velrovoDoor.uuid12 + "_" + buyCount.ToString(), "star_2500", 5f, 0, 0, "USD");
        }
        else if (buyNum == 3)
        {
            _gameManager.RewardStar(6000);
            buyCount = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("BUY_COUNT", 0);
            buyCount++;
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("BUY_COUNT", buyCount);
            _gameManager.googleAnalytics.LogTransaction(_velrovoDoor.uuid12 + "_" + buyCount.ToString(), "star_6000", 10f, 0, 0, "USD");
        }        
    }   

    void FailPurchase()
    {
        // Setting buyNum to 4 matches no branch in SuccessPurchase, so a success callback arriving
        // afterwards grants nothing.
        _gameManager.RewardStar(0);
        buyNum = 4;
    }

    public void RecoveryPurchase(string id)
    {
        // Restores by product id without changing the purchase counter or logging; an unknown id
        // grants nothing.
        if (id == "cbking_iap_01")
        {
            _gameManager.RewardStar(500);
        }
        else if (id == "cbking_iap_02")
        {
            _gameManager.RewardStar(1100);
        }
        else if (id == "cbking_iap_03")
        {
            _gameManager.RewardStar(2500);
        }
        else if (id == "cbking_iap_04")
        {
            _gameManager.RewardStar(6000);
        }
    }
}
