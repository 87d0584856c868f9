/*
 * Holds one shop entry in obscured fields. totalValue adds bonus percent of value using integer
 * division, so value 100 with bonus 15 gives 115, and value 7 with bonus 10 gives 7.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ShopData : MonoBehaviour
{
	public enum ChargeType
	{
		_Star,
		_Gold,
		_Size
	}

	public ChargeType type;
	public ObscuredInt index = 0;
	public ObscuredInt value = 0;
	public ObscuredInt bonus = 0;
	public ObscuredInt price = 0;
	public ObscuredString localPrice = string.Empty;
	public ObscuredBool isShow = false;
	public ObscuredString itemId = string.Empty;

		
	public ObscuredInt totalValue
	{
		get {
			return value + Mathf.FloorToInt (value * bonus / 100);
		}
	}
	
	public ObscuredInt bonusValue
	{
		get {
			return Mathf.FloorToInt (value * bonus / 100);
		}
	}
}
