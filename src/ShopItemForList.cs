/*
 * Each enabled shop line registers itself in a static list and pushes its pay mode, bonus and
 * price label to its buy button on enable and on start. RefreshAll redraws every registered line.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// One line of the shop: its buy button (a ButtonBuyItemShop child) set up for the item and the way to pay.
public class ShopItemForList : MonoBehaviour
{
	static List<ShopItemForList> all = new List<ShopItemForList>();

	public BonusManager.enumBonusType bonusType = BonusManager.enumBonusType.Cut;

	public ButtonBuyItemShop.enumBuyType buyType = ButtonBuyItemShop.enumBuyType.Coins;

	public bool facebookInvite;

	public ButtonBuyItemShop button;

	public Text limitCounter;

	void Awake()
	{
		if (button == null)
		{
			// Falls back to the first ButtonBuyItemShop among the children when none is assigned.
			button = GetComponentInChildren<ButtonBuyItemShop>();
		}
	}

	void OnEnable()
	{
		if (!all.Contains(this))
		{
			all.Add(this);
		}
		Refresh();
	}

	void Start()
	{
		Refresh();
	}

	void OnDisable()
	{
		all.Remove(this);
	}

	string PriceText()
	{
		switch (buyType)
		{
			case ButtonBuyItemShop.enumBuyType.Video:
				// A video pay mode shows +5 for the coins bonus and +1 for any other bonus; other
				// pay modes show the bonus price.
				return bonusType == BonusManager.enumBonusType.Coins ? "+5" : "+1";
			case ButtonBuyItemShop.enumBuyType.InviteFacebook:
				return "+1";
			default:
				return BonusManager.GetBonusPrice(bonusType).ToString();
		}
	}

	public void Refresh()
	{
		if (button != null && button.gameObject.activeInHierarchy)
		{
			button.setMe(buyType, bonusType, PriceText(), facebookInvite);
		}
	}

	public static void RefreshAll()
	{
		// Destroyed lines are dropped first, and a copy is looped so the list may change
		// meanwhile.
		all.RemoveAll(s => s == null);
		foreach (ShopItemForList item in all.ToArray())
		{
			item.Refresh();
		}
	}
}
