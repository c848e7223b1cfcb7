/*
 * Drives one buy button in a shop row, which grants a bonus item either for coins or for watching
 * a rewarded video, and also shows a Facebook-invite state. setMe chooses the icon, the label and
 * the background sprite, and the background sprite also stores whether the button is blocked:
 * OnClickMe refuses any click while it is backButtonReplacement. A video click goes through an
 * optional wait for the click sound in delayEndSound, then to showVideoAdsBuyCoins, and
 * UnityAdsResult grants the reward, lowers the daily counter, shows a dialog and tracks the
 * outcome. Clicks are debounced through Prefs.Instance.lastClick, which is shared with other
 * screens.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class ButtonBuyItemShop : MonoBehaviour
{
	/// <summary>
	/// Payment method. InviteFacebook is set only when setMe gets facebookInvite true, and
	/// OnClickMe acts only on Coins and Video.
	/// </summary>
	public enum enumBuyType
	{
		None,
		Coins,
		Video,
		InviteFacebook
	}

	public Image CoinImage;

	public Text text;

	public Sprite coinsImage;

	public Sprite videoImage;

	public Sprite facebookInviteImage;

	/// <summary>
	/// OnClickMe compares the current sprite with backButtonReplacement by reference, so these two
	/// sprites hold the blocked state as well as the look.
	/// </summary>
	public Sprite backButtonNormal;

	public Sprite backButtonReplacement;

	public BonusManager.enumBonusType bonusType;

	private Button button;

	private ShopItemForList parent_script;

	public ButtonBuyItemShop.enumBuyType buyType;

	/// <summary>
	/// Cap on the bonus item's balance, replaced by BonusManager.GetBonusMaximum in setMe; this
	/// default holds only until then.
	/// </summary>
	private int maximum = 10000000;

	/// <summary>
	/// Lets delay_CheckVideoReady retry only once after each setMe.
	/// </summary>
	private bool alreadyChecked;

	private int cntVideoViewed;

	/// <summary>
	/// Run by delayEndSound once the click sound has finished.
	/// </summary>
	private Action onFinish;

	/// <summary>
	/// False while delayEndSound is waiting, so a second click cannot queue another ad.
	/// </summary>
	private bool canClick = true;

	private void Start()
	{
		this.button = base.GetComponent<Button>();
		// setMe fetches this again if it is called before Start has run.
		this.parent_script = base.transform.parent.GetComponent<ShopItemForList>();
		this.button.onClick.AddListener(delegate
		{
			this.OnClickMe();
		});
	}

	private void Update()
	{
	}

	/// <summary>
	/// The facebookInvite flag overrides mBuyType. The balance check after the switch runs last, so
	/// it can still block a button that a case left as normal.
	/// </summary>
	public void setMe(ButtonBuyItemShop.enumBuyType mBuyType, BonusManager.enumBonusType mBonusType, string text2set, bool facebookInvite)
	{
		if (this.parent_script == null)
		{
			this.parent_script = base.transform.parent.GetComponent<ShopItemForList>();
		}
		this.maximum = BonusManager.GetBonusMaximum(mBonusType);
		if (facebookInvite)
		{
			this.buyType = ButtonBuyItemShop.enumBuyType.InviteFacebook;
		}
		else
		{
			this.buyType = mBuyType;
		}
		this.bonusType = mBonusType;
		switch (this.buyType)
		{
		case ButtonBuyItemShop.enumBuyType.Coins:
			this.CoinImage.sprite = this.coinsImage;
			this.text.text = text2set;
			// Example: price 50 with 30 coins in balance gives the blocked sprite. OnClickMe
			// checks the price again, because the balance can change after this.
			if (BonusManager.GetBonusPrice(this.bonusType) > BonusManager.GetItemBalance("coins"))
			{
				base.GetComponent<Image>().sprite = this.backButtonReplacement;
			}
			else
			{
				base.GetComponent<Image>().sprite = this.backButtonNormal;
			}
			break;
		case ButtonBuyItemShop.enumBuyType.Video:
		{
			this.CoinImage.sprite = this.videoImage;
			this.text.text = text2set;
			// Daily video limits are read only for Coins and Lives; any other bonus type keeps
			// this false.
			bool noVideoLeftToday = false;
			if (this.bonusType == BonusManager.enumBonusType.Coins)
			{
				if (this.parent_script.limitCounter != null)
				{
					this.parent_script.limitCounter.text = Prefs.Instance.current_freeCoinsPerDayUnityAds.val.ToString();
				}
				if (Prefs.Instance.current_freeCoinsPerDayUnityAds.val <= 0)
				{
					noVideoLeftToday = true;
				}
			}
			else if (this.bonusType == BonusManager.enumBonusType.Lives)
			{
				if (this.parent_script.limitCounter != null)
				{
					this.parent_script.limitCounter.text = Prefs.Instance.current_extraLivesPerDayUnityAds.val.ToString();
				}
				if (Prefs.Instance.current_extraLivesPerDayUnityAds.val <= 0)
				{
					noVideoLeftToday = true;
				}
			}
			if (!BonusManager.Instance.isUnityAdsReady() || noVideoLeftToday)
			{
				base.GetComponent<Image>().sprite = this.backButtonReplacement;
				// Readiness is polled only when the ad is the sole reason for blocking: the daily
				// quota remains and the balance is under the maximum.
				if (!BonusManager.Instance.isUnityAdsReady() && !noVideoLeftToday && this.maximum > BonusManager.GetItemBalance(BonusManager.GetBonusStringName(this.bonusType)))
				{
					// Cleared so the new polling run gets its one retry.
					this.alreadyChecked = false;
					base.StartCoroutine(this.delay_CheckVideoReady());
				}
			}
			else
			{
				base.GetComponent<Image>().sprite = this.backButtonNormal;
			}
			break;
		}
		case ButtonBuyItemShop.enumBuyType.InviteFacebook:
		{
			bool noInviteLeftToday = false;
			if (this.bonusType == BonusManager.enumBonusType.Coins)
			{
				if (this.parent_script.limitCounter != null)
				{
					this.parent_script.limitCounter.text = Prefs.Instance.current_freeCoinsPerDayFacebook.val.ToString();
				}
				if (Prefs.Instance.current_freeCoinsPerDayFacebook.val <= 0)
				{
					noInviteLeftToday = true;
				}
			}
			else if (this.bonusType == BonusManager.enumBonusType.Lives)
			{
				if (this.parent_script.limitCounter != null)
				{
					this.parent_script.limitCounter.text = Prefs.Instance.current_extraLivesPerDayFacebook.val.ToString();
				}
				if (Prefs.Instance.current_extraLivesPerDayFacebook.val <= 0)
				{
					noInviteLeftToday = true;
				}
			}
			if (noInviteLeftToday)
			{
				base.GetComponent<Image>().sprite = this.backButtonReplacement;
			}
			else
			{
				base.GetComponent<Image>().sprite = this.backButtonNormal;
			}
			this.CoinImage.sprite = this.facebookInviteImage;
			this.text.text = text2set;
			break;
		}
		}
		// A balance at or above the maximum always blocks. Example: maximum 5, balance 5 gives
		// backButtonReplacement, whatever the case above chose.
		if (this.maximum <= BonusManager.GetItemBalance(BonusManager.GetBonusStringName(this.bonusType)))
		{
			base.GetComponent<Image>().sprite = this.backButtonReplacement;
		}
	}

	/// <summary>
	/// Checks again 1 s later whether an ad is ready and unblocks the button if so. Otherwise it
	/// starts one more check and sets alreadyChecked. The new run waits a second before it reads
	/// the flag, so it sees true and stops after its own check.
	/// </summary>
	private IEnumerator delay_CheckVideoReady()
	{
		yield return new WaitForSeconds(1f);
		if (BonusManager.Instance.isUnityAdsReady())
		{
			base.GetComponent<Image>().sprite = this.backButtonNormal;
		}
		else if (!this.alreadyChecked)
		{
			base.StartCoroutine(this.delay_CheckVideoReady());
			this.alreadyChecked = true;
		}
		yield break;
	}

	public void OnClickMe()
	{
		// A blocked click outside the 0.15 s window plays the "blocked" sound and restarts the
		// window. A blocked click inside the window is dropped by the next check with no sound.
		if (Time.time - Prefs.Instance.lastClick >= 0.15f && base.GetComponent<Image>().sprite == this.backButtonReplacement)
		{
			Prefs.Instance.lastClick = Time.time;
			AudioAssistant.Shot("blocked");
			return;
		}
		if (Time.time - Prefs.Instance.lastClick < 0.15f || base.GetComponent<Image>().sprite == this.backButtonReplacement)
		{
			return;
		}
		Prefs.Instance.lastClick = Time.time;
		// Strict comparison: a balance equal to the maximum gets past this line and is stopped
		// only by the blocked sprite set in setMe.
		if (this.maximum < BonusManager.GetItemBalance(BonusManager.GetBonusStringName(this.bonusType)))
		{
			return;
		}
		switch (this.buyType)
		{
		case ButtonBuyItemShop.enumBuyType.Coins:
			if (BonusManager.GetBonusPrice(this.bonusType) > BonusManager.GetItemBalance("coins"))
			{
				return;
			}
			// Takes the price in coins, then gives one unit of the bonus item.
			BonusManager.TakeItem("coins", BonusManager.GetBonusPrice(this.bonusType));
			BonusManager.GiveItem(BonusManager.GetBonusStringName(this.bonusType), 1);
			AudioAssistant.Shot("Buy");
			PluginScript.Instance.track("Shop/BuyWithCoins/" + this.bonusType);
			break;
		case ButtonBuyItemShop.enumBuyType.Video:
			switch (this.bonusType)
			{
			case BonusManager.enumBonusType.Coins:
				if (BonusManager.Instance.isUnityAdsReady())
				{
					// Started on every click while an ad is ready, before canClick is tested.
					// After 3 s it clears a canClick that is still stuck at false.
					base.StartCoroutine("hackCanClick");
					if (this.canClick)
					{
						if (AudioAssistant.main.click.Length > 0)
						{
							AudioAssistant.Shot("click");
							this.onFinish = delegate
							{
								this.showVideoAdsBuyCoins();
							};
							// Started by name so that reset can stop it with
							// StopCoroutine(string); the first click clip sets the length of the
							// wait.
							base.StartCoroutine("delayEndSound", AudioAssistant.main.click[0]);
						}
						else
						{
							this.showVideoAdsBuyCoins();
						}
					}
				}
				else
				{
					// No ad is ready: a message dialog opens over the Shop page, and link games
					// show its text in upper case.
					AudioAssistant.Shot("click");
					if (GameTypeManager.Instance.isLinkGame())
					{
						GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_noVideoLater"].ToUpper();
					}
					else
					{
						GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_noVideoLater"];
					}
					UIServerNix.main.ShowPage("DialogMessage", "Shop");
				}
				break;
			case BonusManager.enumBonusType.Lives:
				// Full lives end the click with no sound or message.
				if (BonusManager.GetItemBalance("lives") >= BonusManager.Instance.maxLives)
				{
					return;
				}
				if (BonusManager.Instance.isUnityAdsReady())
				{
					base.StartCoroutine("hackCanClick");
					if (this.canClick)
					{
						if (AudioAssistant.main.click.Length > 0)
						{
							AudioAssistant.Shot("click");
							this.onFinish = delegate
							{
								// Coins and Lives both call showVideoAdsBuyCoins; UnityAdsResult
								// chooses the reward from bonusType.
								this.showVideoAdsBuyCoins();
							};
							base.StartCoroutine("delayEndSound", AudioAssistant.main.click[0]);
						}
						else
						{
							this.showVideoAdsBuyCoins();
						}
					}
				}
				else
				{
					AudioAssistant.Shot("click");
					if (GameTypeManager.Instance.isLinkGame())
					{
						GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_noVideoLater"].ToUpper();
					}
					else
					{
						GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_noVideoLater"];
					}
					UIServerNix.main.ShowPage("DialogMessage", "Shop");
				}
				break;
			}
			break;
		}
	}

	/// <summary>
	/// Uses the VideoReward singleton when one exists, otherwise Unity Ads directly with
	/// BonusManager's videozone placement. Either way, the result comes back to UnityAdsResult.
	/// </summary>
	public void showVideoAdsBuyCoins()
	{
		if (VideoReward.Instance != null)
		{
			VideoReward.Instance.Show(new Action<ShowResult>(this.UnityAdsResult));
		}
		else
		{
			ShowOptions showOptions = new ShowOptions();
			showOptions.resultCallback = new Action<ShowResult>(this.UnityAdsResult);
			Advertisement.Show(BonusManager.Instance.videozone, showOptions);
		}
	}

	public void UnityAdsResult(ShowResult result)
	{
		// Tracking label: "MediationAds" only when VideoReward exists and its lastUnity is false,
		// otherwise "UnityAds".
		string adNetwork = string.Empty;
		if (VideoReward.Instance != null)
		{
			if (VideoReward.Instance.lastUnity)
			{
				adNetwork = "UnityAds";
			}
			else
			{
				adNetwork = "MediationAds";
			}
		}
		else
		{
			adNetwork = "UnityAds";
		}
		switch (result)
		{
		case ShowResult.Finished:
			// Only Finished counts a view, lowers the daily counter and grants a reward.
			this.cntVideoViewed++;
			switch (this.bonusType)
			{
			case BonusManager.enumBonusType.Coins:
				Prefs.Instance.current_freeCoinsPerDayUnityAds.val--;
				// Grants 5 coins, while the dialog fills %1s with GlobalManager's
				// numFreeCoinsPerDayUnityAds.
				BonusManager.GiveItem("coins", 5);
				if (GameTypeManager.Instance.isLinkGame())
				{
					GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_earnedCoins"].Replace("%1s", GlobalManager.Instance.numFreeCoinsPerDayUnityAds.ToString()).ToUpper();
				}
				else
				{
					GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_earnedCoins"].Replace("%1s", GlobalManager.Instance.numFreeCoinsPerDayUnityAds.ToString());
				}
				UIServerNix.main.ShowPage("DialogMessage", "Shop");
				break;
			case BonusManager.enumBonusType.Lives:
				Prefs.Instance.current_extraLivesPerDayUnityAds.val--;
				BonusManager.GiveItem("lives", 1);
				if (GameTypeManager.Instance.isLinkGame())
				{
					GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_earnedLife"].Replace("%1s", GlobalManager.Instance.numExtraLivesPerDayUnityAds.ToString()).ToUpper();
				}
				else
				{
					GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_earnedLife"].Replace("%1s", GlobalManager.Instance.numExtraLivesPerDayUnityAds.ToString());
				}
				UIServerNix.main.ShowPage("DialogMessage", "Shop");
				break;
			}
			// Builds a path such as "Shop/UnityAds/Coins/Finished" from the enum name.
			PluginScript.Instance.track(string.Concat(new object[]
			{
				"Shop/",
				adNetwork,
				"/",
				this.bonusType,
				"/Finished"
			}));
			break;
		// Skipped and Failed grant nothing, leave the daily counters unchanged and show the same
		// "no video" message.
		case ShowResult.Skipped:
			if (GameTypeManager.Instance.isLinkGame())
			{
				GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_noVideoLater"].ToUpper();
			}
			else
			{
				GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_noVideoLater"];
			}
			UIServerNix.main.ShowPage("DialogMessage", "Shop");
			PluginScript.Instance.track(string.Concat(new object[]
			{
				"Shop/",
				adNetwork,
				"/",
				this.bonusType,
				"/Skipped"
			}));
			break;
		case ShowResult.Failed:
			if (GameTypeManager.Instance.isLinkGame())
			{
				GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_noVideoLater"].ToUpper();
			}
			else
			{
				GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_noVideoLater"];
			}
			UIServerNix.main.ShowPage("DialogMessage", "Shop");
			PluginScript.Instance.track(string.Concat(new object[]
			{
				"Shop/",
				adNetwork,
				"/",
				this.bonusType,
				"/Failed"
			}));
			break;
		}
	}

	/// <summary>
	/// The wait is 0 when sound is muted or the clip is null, otherwise the clip's length. If reset
	/// stops this coroutine, onFinish never runs.
	/// </summary>
	public IEnumerator delayEndSound(AudioClip clip)
	{
		this.canClick = false;
		float delay = 0f;
		if (AudioAssistant.main.muteSound || clip == null)
		{
			delay = 0f;
		}
		else
		{
			delay = clip.length;
		}
		yield return new WaitForSeconds(delay);
		this.onFinish();
		this.canClick = true;
		yield break;
	}

	private IEnumerator hackCanClick()
	{
		// Watchdog: after 3 s, a canClick still false means delayEndSound did not finish, so reset
		// clears it.
		yield return new WaitForSeconds(3f);
		if (!this.canClick)
		{
			this.reset();
		}
		yield break;
	}

	private void reset()
	{
		// Stops every delayEndSound run on this behaviour that was started by name.
		base.StopCoroutine("delayEndSound");
		this.canClick = true;
	}
}
