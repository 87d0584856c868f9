/*
 * Holds one shop package's values, including item and currency amounts, price, store item id,
 * visibility and purchase limit, as obscured types from the anti-cheat library.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class PackageData
{
    public ObscuredInt index = 0;
    public ObscuredInt winditemvalue = 0;
    public ObscuredInt zoomitemvalue = 0;
    public ObscuredInt goldvalue = 0;
    public ObscuredInt cashvalue = 0;
    public ObscuredInt price = 0;
    public ObscuredString localPrice = string.Empty;
    public ObscuredBool isShow = false;
    public ObscuredString itemId = string.Empty;
    public ObscuredInt purchasePossibleCount = 0;
}
