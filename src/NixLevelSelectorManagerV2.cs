/*
 * Scene singleton for the level selector map. Awake keeps the first instance, shows the star total
 * and removes an object kept only outside play mode. showLevelPack copies a NixItemsForManager
 * setup into the map, builds it, and for pack maps scrolls the last unlocked pack into view. The
 * button handlers open popups or go home, debounced at 0.35 s through the shared
 * Prefs.Instance.lastClick.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NixLevelSelectorManagerV2 : MonoBehaviour
{
	public GameObject uiRoot;

	public GameObject levelList;

	public ScrollRect scrollRect;

	public NixLevelMapOptimizerV2 map;

	public GameObject mapCloud;

	public GameObject btnHome;

	public GameObject btnBack;

	public Text txtStars;

	public List<NixItemsForManager> packSetups;

	/// <summary>
	/// buildLevelSelector always uses the first entry, so this list must not be empty.
	/// </summary>
	public List<NixItemsForManager> levelSetups;

	public BonusManager.enumLastVideoRequestType lastVideoRequestType;

	public GameObject prefabsGameObjectToDestroyAtPlay;

	/// <summary>
	/// Multiplied by the pack index to get the first level index; example: idx 2 with 150 gives
	/// 300.
	/// </summary>
	public int levelsByPack = 150;

	private Camera cameramain_;

	private static NixLevelSelectorManagerV2 instance = null;

	public static NixLevelSelectorManagerV2 Instance
	{
		get
		{
			return NixLevelSelectorManagerV2.instance;
		}
	}

	public NixLevelSelectorManagerV2()
	{
	}

	private void Awake()
	{
		// A duplicate destroys itself and its GameObject, and returns so it never takes over the
		// singleton.
		if (NixLevelSelectorManagerV2.instance != null && NixLevelSelectorManagerV2.instance != this)
		{
			UnityEngine.Object.Destroy(this);
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		NixLevelSelectorManagerV2.instance = this;
		Resources.UnloadUnusedAssets();
		this.txtStars.text = string.Concat(new object[]
		{
			LevelsManagerPrefab.Instance.starsTotal,
			"/",
			LevelsManagerPrefab.Instance.starsMaxAvailable
		});
		// The object is destroyed only in play mode and stays otherwise. A missing reference only
		// logs an error.
		if (Application.isPlaying)
		{
			if (this.prefabsGameObjectToDestroyAtPlay != null)
			{
				UnityEngine.Object.DestroyImmediate(this.prefabsGameObjectToDestroyAtPlay);
			}
			else
			{
				UnityEngine.Debug.LogError("prefabsGameObjectToDestroyAtPlay NOT SET !!!!");
			}
		}
	}

	private void Start()
	{
		// Cloud.I is enabled even outside play mode; everything after this runs only while
		// playing.
		Cloud.I.enabled = true;
		if (!Application.isPlaying)
		{
			return;
		}
		if (!GameTypeManager.Instance.IsBlobPartyEaster2016)
		{
			// The show counter counts only non-Easter visits.
			Prefs.Instance.LevelSelectorShowCount.val++;
		}
		AudioAssistant.main.PlayMusic("Menu");
	}

	public void HomePlayButtonBlobEaster2016Click()
	{
		AudioAssistant.Shot("nextPage");
		PluginScript.Instance.track("LevelSelector/PlayEaster2016");
		LoadingManager.LoadLevel(LoadingManager.enumSceneToLoad.BlobPartyEaster2016LevelSelector);
	}

	private Camera cameramain
	{
		get
		{
			// Unity's null check is true again once the cached camera is destroyed, so a new
			// search runs. FindObjectOfType returns whichever Camera it finds first.
			if (!this.cameramain_)
			{
				this.cameramain_ = UnityEngine.Object.FindObjectOfType<Camera>();
			}
			return this.cameramain_;
		}
	}

	/// <summary>
	/// Tests a point 90 units left of the level node. If that point is left of the viewport (x &lt;
	/// 0), the marker goes 45 units right and is mirrored, otherwise 45 units left at normal scale.
	/// </summary>
	private void positionFriend(int indexlevel, GameObject go)
	{
		Vector3 levelPosition = this.map.levels_ordered[indexlevel].transform.localPosition;
		Debug.Log("transform : " + this.cameramain.WorldToViewportPoint(go.transform.parent.TransformPoint(levelPosition + new Vector3(-90f, 0f, 0f))));
		bool pastLeftEdge = this.cameramain.WorldToViewportPoint(go.transform.parent.TransformPoint(levelPosition + new Vector3(-90f, 0f, 0f))).x < 0f;
		Debug.Log(string.Concat(new object[]
		{
			"FRIEND INDEX : ",
			indexlevel,
			" ",
			pastLeftEdge
		}));
		go.transform.localPosition = new Vector3(levelPosition.x + ((!pastLeftEdge) ? -45 : 45), levelPosition.y, levelPosition.z);
		go.transform.localScale = ((!pastLeftEdge) ? Vector3.one : new Vector3(-1f, 1f, 1f));
		// The child gets the same scale as its parent, so under a mirrored parent (-1,1,1) its net
		// scale is (1,1,1) and the image is not flipped.
		go.transform.FindChild("Image").transform.localScale = go.transform.localScale;
	}

	public void buildLevelSelector()
	{
		this.showLevelPack(this.levelSetups[0], 0);
	}

	public void cleanUp()
	{
		this.map.cleanUp();
	}

	/// <summary>
	/// The old map is cleaned up before any setting changes, and InitMap runs only after every
	/// field has been copied.
	/// </summary>
	public void showLevelPack(NixItemsForManager item, int idx)
	{
		this.map.cleanUp();
		this.levelList.SetActive(true);
		this.map.prefabBackground = item.prefabBackgrounds;
		this.map.prefabCloud = item.prefabCloud;
		this.map.prefabBackgroundLast = item.prefabBackgroundLast;
		this.map.backColors = item.backColors;
		this.map.cloudColors = item.cloudColors;
		this.map.backgroundMaterial = item.backgroundMaterial;
		this.map.cloudMaterial = item.cloudMaterial;
		this.map.levelPacksAmount = item.packAmount;
		// Example: idx 1 with levelsByPack 150 starts this map at level 150.
		this.map.levelIdxStart = idx * this.levelsByPack;
		this.map.selectorType = item.selectorType;
		this.btnHome.SetActive(true);
		this.btnBack.SetActive(false);
		this.map.maxItemsAmount = LevelsManagerPrefab.Instance.levelByPack;
		this.map.topMargin = item.topMargin;
		this.map.bottomMargin = item.bottomMargin;
		this.map.cloudsAmount = item.cloudsAmount;
		this.map.InitMap();
		if (this.map.selectorType == NixItemsForManager.enumSelectorType.Packs)
		{
			int lastUnlocked = 0;
			Vector3 lastUnlockedPosition = Vector3.zero;
			// The scan stops at the first locked pack. If the first pack is locked, the position
			// stays at zero.
			for (int i = 0; i < this.map.packs.Count; i++)
			{
				if (!this.map.packs[i].isLocked)
				{
					lastUnlocked = i;
					lastUnlockedPosition = this.map.packs[i].transform.localPosition;
				}
				else
				{
					break;
				}
			}
			RectTransform content = this.scrollRect.content;
			Vector3 contentPosition = content.transform.localPosition;
			// Moves the content by half the root height minus the pack's y. Example: height 1920
			// and pack y 3000 add -2040.
			contentPosition.y += this.uiRoot.GetComponent<RectTransform>().rect.height / 2f - lastUnlockedPosition.y;
			content.transform.localPosition = contentPosition;
			// A small upward velocity starts the scroll moving after the jump.
			this.scrollRect.velocity = Vector2.up * 25f;
		}
		else if (this.map.selectorType == NixItemsForManager.enumSelectorType.Levels)
		{
			int lastUnlocked = 0;
			Vector3 lastUnlockedPosition = Vector3.zero;
			for (int j = 0; j < this.map.levels.Count; j++)
			{
				if (!this.map.levels[j].isLocked)
				{
					lastUnlocked = j;
					lastUnlockedPosition = this.map.levels[j].transform.localPosition;
				}
				else
				{
					if (this.map.levels[j].isLocked)
					{
						break;
					}
				}
			}
			// For level maps the content position is written back as it was read, so only the
			// upward velocity changes the scroll.
			RectTransform content = this.scrollRect.content;
			Vector3 contentPosition = content.transform.localPosition;
			content.transform.localPosition = contentPosition;
			this.scrollRect.velocity = Vector2.up * 25f;
		}
	}

	private void ShowFacebookPopup()
	{
		AudioAssistant.Shot("nextPage");
		UIServerNix.main.ShowPage("FacebookPopup");
	}

	public void backToHome()
	{
		if (UnityEngine.Time.time - Prefs.Instance.lastClick < 0.35f)
		{
			return;
		}
		Prefs.Instance.lastClick = UnityEngine.Time.time;
		// Does nothing while a popup page is open.
		if (!UIServerNix.main.isDefaultPage)
		{
			return;
		}
		AudioAssistant.Shot("nextPage");
		if (GameTypeManager.Instance.IsBlobPartyEaster2016)
		{
			PluginScript.Instance.track("LevelSelectorEaster2016/Home");
			// Leaving the Easter map releases the level manager and resets the skin to Normal
			// before Home loads.
			LevelsManagerPrefab.Instance.KillMeIfIamFamous(false);
			GameTypeManager.Instance._skintype = GameTypeManager.GameSkinType.Normal;
		}
		else
		{
			PluginScript.Instance.track("LevelSelector/Home");
		}
		LoadingManager.LoadLevel(LoadingManager.enumSceneToLoad.Home);
	}

	public void showBuyHeartsPopup()
	{
		if (UnityEngine.Time.time - Prefs.Instance.lastClick >= 0.35f)
		{
			// lastClick moves only on accepted clicks, so clicks that are dropped do not extend
			// the 0.35 s window.
			Prefs.Instance.lastClick = UnityEngine.Time.time;
			AudioAssistant.Shot("nextPage");
			UIServerNix.main.ShowPage("BuyLives");
		}
	}

	public void showBuyCoinsPopup()
	{
		if (UnityEngine.Time.time - Prefs.Instance.lastClick < 0.35f)
		{
			return;
		}
		Prefs.Instance.lastClick = UnityEngine.Time.time;
		AudioAssistant.Shot("nextPage");
		UIServerNix.main.ShowPage("BuyCoins");
		if (GameTypeManager.Instance.IsBlobPartyEaster2016)
		{
			PluginScript.Instance.track("LevelSelectorEaster2016/Shop");
		}
		else
		{
			PluginScript.Instance.track("LevelSelector/Shop");
		}
	}

	public void showShopPopup()
	{
		if (UnityEngine.Time.time - Prefs.Instance.lastClick >= 0.35f)
		{
			Prefs.Instance.lastClick = UnityEngine.Time.time;
			AudioAssistant.Shot("nextPage");
			UIServerNix.main.ShowPage("Shop");
		}
	}

	public void closePopups()
	{
	}
}
