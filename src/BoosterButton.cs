/*
 * Count reads the player's balance from BonusManager under the string name of bonusType. Refresh
 * copies that balance into the counter text on enable and every frame, and writes only when the
 * text differs. OnClick passes a chain of guards first, then either opens the shop (nothing left)
 * or starts the booster.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// A booster of the game page: shows how many the player has; pressing it starts the booster
// (its page, or the BoosterShake / BoosterFreeBombs on this object) when one is left, else opens the Shop.
public class BoosterButton : MonoBehaviour
{
	public BonusManager.enumBonusType bonusType = BonusManager.enumBonusType.Cut;

	public string page = string.Empty;

	public List<Limitation> limitationMask = new List<Limitation>();

	public Text counter;

	void Awake()
	{
		Button button = GetComponent<Button>();
		if (button != null)
		{
			// The listener is added once, in Awake, so a single press calls OnClick once.
			button.onClick.AddListener(OnClick);
		}
	}

	void OnEnable()
	{
		Refresh();
	}

	void Update()
	{
		Refresh();
	}

	public int Count
	{
		get { return BonusManager.GetItemBalance(BonusManager.GetBonusStringName(bonusType)); }
	}

	void Refresh()
	{
		if (counter != null)
		{
			string count = Count.ToString();
			if (counter.text != count)
			{
				counter.text = count;
			}
		}
	}

	public void OnClick()
	{
		// Presses within 0.35 s of the last recorded click are ignored; Prefs.lastClick is shared
		// with other buttons. The new time is stored only after every guard passes.
		if (Time.time - Prefs.Instance.lastClick < 0.35f)
		{
			return;
		}
		// Boosters work only on the default page, while chips may move and the session is playing
		// and not burning its end.
		if (UIServerNix.main._currentPage != UIServerNix.main.defaultPage)
		{
			return;
		}
		if (GameManager.Instance != null && !GameManager.Instance.canMoveChip)
		{
			return;
		}
		if (SessionAssistant.main != null && (!SessionAssistant.main.isPlaying || SessionAssistant.main.isBurningEndLevel))
		{
			return;
		}
		Prefs.Instance.lastClick = Time.time;
		if (Count <= 0)
		{
			// With a GameManager the shop goes through it; otherwise it opens directly with a
			// sound and returns to the default page.
			if (GameManager.Instance != null)
			{
				GameManager.Instance.showShop(UIServerNix.main.defaultPage);
			}
			else
			{
				AudioAssistant.Shot("nextPage");
				UIServerNix.main.ShowPage("Shop", UIServerNix.main.defaultPage);
			}
			return;
		}
		AudioAssistant.Shot("click");
		BoosterShake shake = GetComponent<BoosterShake>();
		BoosterFreeBombs freeBombs = GetComponent<BoosterFreeBombs>();
		// Priority is shake, then free bombs, then the page. If the page is empty, only the click
		// sound plays.
		if (shake != null)
		{
			shake.BoosterActivate();
		}
		else if (freeBombs != null)
		{
			freeBombs.BoosterActivate();
		}
		else if (page != string.Empty)
		{
			UIServerNix.main.ShowPage(page);
		}
	}
}
