/*
 * Each enabled counter registers in a static list, so RefreshAll can rewrite every visible balance
 * text at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Shows the balance of one item (coins, lives, a booster...).
public class ItemCounter : MonoBehaviour
{
	static List<ItemCounter> all = new List<ItemCounter>();

	public BonusManager.enumBonusType item = BonusManager.enumBonusType.Coins;

	public Text text;

	void OnEnable()
	{
		if (!all.Contains(this))
		{
			all.Add(this);
		}
		Refresh();
	}

	void OnDisable()
	{
		all.Remove(this);
	}

	public void Refresh()
	{
		if (text != null)
		{
			text.text = BonusManager.GetItemBalance(BonusManager.GetBonusStringName(item)).ToString();
		}
	}

	public static void RefreshAll()
	{
		// Entries whose objects were destroyed compare equal to null and are dropped. Looping over
		// a copy keeps the loop intact if the list changes during a Refresh.
		all.RemoveAll(c => c == null);
		foreach (ItemCounter counter in all.ToArray())
		{
			counter.Refresh();
		}
	}
}
