/*
 * Registers the six scene builders by name with EngineLoop and builds what those scenes share.
 * Register stores the project in a static field read by Family, Globals, LevelsManager and
 * HomeLayout, so it must run before any scene loads. Small helpers make objects, components, blank
 * sprites, short audio clips and text labels. Globals builds the managers each scene holds.
 * LevelsManager generates LevelCount levels and, for link games, carves tutorial paths into them.
 * Pages, Shop and ShopItem build the UI canvas and its shop entries, and Menu, Loading and
 * LevelSelectorScene put their scenes together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// What the scene files hold: each scene's objects with the game's real components, wired as in the editor.
// Art and prefabs are blank placeholders.
public static partial class Scenes
{
	/// <summary>
	/// The number of levels LevelsManager generates, from index 0 to 149.
	/// </summary>
	public const int LevelCount = 150;

	/// <summary>
	/// Set only by Register and read by every scene builder.
	/// </summary>
	static BadAssBot.enumProjects project;

	public static void Register(BadAssBot.enumProjects p)
	{
		project = p;
		EngineLoop.RegisterScene("Menu", Menu);
		EngineLoop.RegisterScene("Loading", Loading);
		// The Easter2016 names build the same scenes with the easter flag set.
		EngineLoop.RegisterScene("LevelSelector", () => LevelSelectorScene(false));
		EngineLoop.RegisterScene("LevelSelectorEaster2016", () => LevelSelectorScene(true));
		EngineLoop.RegisterScene("Main2", () => Main2(false));
		EngineLoop.RegisterScene("Main2Easter2016", () => Main2(true));
	}

	static GameObject Obj(string name, Transform parent = null, params Type[] components)
	{
		GameObject go = new GameObject(name, components);
		if (parent != null)
		{
			// SetParent with worldPositionStays false keeps the object's local position as set,
			// relative to its new parent.
			go.transform.SetParent(parent, false);
		}
		return go;
	}

	static T Add<T>(string name, Transform parent = null) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	static Sprite Blank()
	{
		// The texture is 32 by 32 and the sprite covers all of it, with its pivot at the centre.
		return Sprite.Create(new Texture2D(32, 32), new Rect(0, 0, 32, 32), new Vector2(0.5f, 0.5f));
	}

	static AudioClip Clip(string name)
	{
		// 4410 samples at 44100 Hz on one channel make a 0.1 second clip that is not streamed.
		return AudioClip.Create(name, 4410, 1, 44100, false);
	}

	static Text Label(string name, Transform parent)
	{
		return Add<Text>(name, parent);
	}

	// The managers every scene holds (the persistent ones keep the first and drop the copies).
	static void Globals(bool easter, bool levelsManager = true)
	{
		// Menu and Loading pass levelsManager false; Menu then calls LevelsManager itself after it
		// adds HomeManager.
		GameObject g = Obj("Globals");
		// The project and its skin as each scene holds them (the event game's home is in the normal skin).
		GameTypeManager type = g.AddComponent<GameTypeManager>();
		type.project = project;
		type._skintype = project switch
		{
			BadAssBot.enumProjects.FruitParty => GameTypeManager.GameSkinType.Fruits,
			BadAssBot.enumProjects.ValentineConnect => GameTypeManager.GameSkinType.Valentine,
			BadAssBot.enumProjects.EasterConnect => GameTypeManager.GameSkinType.Easter,
			BadAssBot.enumProjects.SlideSaintPatrick => GameTypeManager.GameSkinType.StPatrick,
			_ => GameTypeManager.GameSkinType.Normal,
		};
		g.AddComponent<GlobalManager>();
		g.AddComponent<Prefs>();
		g.AddComponent<BadAssBot>().currentBotProject = project;
		BonusManager bonus = g.AddComponent<BonusManager>();
		// Sets the preference key names that BonusManager's two stored values use.
		bonus.bonusPref.key = "bonus";
		bonus.bonusVersion.key = "bonusVersion";
		MatchAudioAssistant audio = Obj("Audio", null, typeof(AudioSource)).AddComponent<MatchAudioAssistant>();
		audio.click = new[] { Clip("click") };
		audio.nextPage = new[] { Clip("nextPage") };
		// The click and nextPage clips are added to the clips list as the same instances, together
		// with a Menu clip.
		audio.clips.AddRange(new[] { audio.click[0], audio.nextPage[0], Clip("Menu") });
		foreach (string sound in new[] { "backClicked", "blocked", "Buy", "boosterSelected", "removeBooster", "fruitOut", "Swap", "SwapBack",
			"ChipCrush", "BombCrush", "CrossBombCrush", "ColorBombCrush", "CreateBomb", "CreateCrossBomb", "CreateColorBomb", "JellyCrush",
			"StoneCrush", "BlockCrush", "WeedCrush", "BranchCrush", "SugarDrop", "shuffleIntro", "shuffleExit", "YouWin", "YouLose" })
		{
			audio.clips.Add(Clip(sound));
		}
		Obj("PluginScript").AddComponent<PluginScript>();
		Obj("VideoReward").AddComponent<VideoReward>();

		// The MainCamera tag lets Camera.main find this camera. In Main2 it is a third camera,
		// besides UICamera and FieldCamera.
		Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
		if (levelsManager)
		{
			LevelsManager(easter);
		}
	}

	static void LevelsManager(bool easter)
	{
		// The easter flag gives "BlobPartyEASTER2016". Otherwise BlobPartyEaster2016 maps to
		// "BlobParty", and any other project uses its enum name, e.g.
		// "FruitPartyLevelsManagerPrefab".
		string skin = easter ? "BlobPartyEASTER2016" : (project == BadAssBot.enumProjects.BlobPartyEaster2016 ? "BlobParty" : project.ToString());
		LevelsManagerPrefab levels = Obj(skin + "LevelsManagerPrefab").AddComponent<LevelsManagerPrefab>();
		List<LevelProfile> list = new List<LevelProfile>();
		for (int i = 0; i < LevelCount; i++)
		{
			list.Add(LevelsManagerPrefab.randomLevel(i, project));
		}
		if (Family() == "Link")
		{
			// The paths are carved before setLevels, so the levels manager receives the edited
			// profiles.
			TutorialPaths(list);
		}
		levels.setLevels(list);
	}

	// As the link games' level files hold them: on a tutorial level each step's path is slots of one colour, free of
	// blockers. A cell that an earlier step empties below it gets its chip from as many cells higher up (a chain of
	// LinkSessionAssistant.bombChain keeps a bomb at its end).
	static void TutorialPaths(List<LevelProfile> levels)
	{
		// This TutorialManager is created with new and used only to read each level's step lists.
		TutorialManager tutorial = new TutorialManager();
		for (int i = 0; i < levels.Count; i++)
		{
			// A null step list means the level has no tutorial, and the loop skips it.
			List<List<int[]>> steps = tutorial.GetAllStepForLevel(i);
			for (int s = 0; steps != null && s < steps.Count; s++)
			{
				foreach (int[] cell in steps[s])
				{
					// cell[0] is x and cell[1] is y. With row 0 on top, a larger y is lower on the
					// board.
					int from = cell[1];
					for (int e = 0; e < s; e++)
					{
						// For each earlier step, every cell in the same column below this one is
						// emptied, so the chip for this cell starts one row higher. A step at
						// least bombChain long keeps its last cell (the same array instance), so
						// that cell is not counted. Example: cell (2,3) in step 1, where step 0 is
						// short and holds (2,4) and (2,5), gives from = 3 - 2 = 1.
						from -= steps[e].FindAll(c => c[0] == cell[0] && c[1] > cell[1] && (steps[e].Count < LinkSessionAssistant.bombChain || c != steps[e][steps[e].Count - 1])).Count;
					}
					// Every cell from the chip's start down to its target becomes a slot with
					// block level 0, giving the chip a clear fall. In the example, rows 1 to 3 of
					// column 2 are opened.
					for (int y = from; y <= cell[1]; y++)
					{
						levels[i].SetSlot(cell[0], y, true);
						levels[i].SetBlock(cell[0], y, 0);
					}
					// All cells of a step share one colour, 1 + s % chipCount. With 4 colours,
					// steps 0 to 4 get colours 1, 2, 3, 4 and 1.
					levels[i].SetChip(cell[0], from, 1 + s % levels[i].chipCount);
				}
			}
		}
	}

	static Transform Pages(string defaultPage, params string[] names)
	{
		// A new canvas with its own MatchUIServer is made on each call. Its defaultPage must be
		// one of the names given.
		GameObject canvas = Obj("Canvas", null, typeof(RectTransform), typeof(Canvas));
		MatchUIServer server = canvas.AddComponent<MatchUIServer>();
		server.defaultPage = defaultPage;
		foreach (string n in names)
		{
			// Pages are bare objects with only a RectTransform; scene builders find them by name
			// and fill them.
			Obj(n, canvas.transform, typeof(RectTransform));
		}
		return canvas.transform;
	}

	static void Shop(Transform pages)
	{
		Transform shop = pages.Find("Shop");
		// The five in-game boosters are bought with coins on the Shop page. Link games add their
		// three pre-level boosters.
		foreach (BonusManager.enumBonusType type in new[] { BonusManager.enumBonusType.Cut, BonusManager.enumBonusType.Switch, BonusManager.enumBonusType.Finger, BonusManager.enumBonusType.Shake, BonusManager.enumBonusType.Freebombs })
		{
			ShopItem(shop, type, ButtonBuyItemShop.enumBuyType.Coins);
		}
		if (Family() == "Link")
		{
			foreach (BonusManager.enumBonusType type in new[] { BonusManager.enumBonusType.boosterMove, BonusManager.enumBonusType.boosterColor, BonusManager.enumBonusType.boosterBomb })
			{
				ShopItem(shop, type, ButtonBuyItemShop.enumBuyType.Coins);
			}
		}
		// Coins are bought only by video. Lives get two items, Lives_Coins and Lives_Video, on the
		// same page.
		ShopItem(pages.Find("BuyCoins"), BonusManager.enumBonusType.Coins, ButtonBuyItemShop.enumBuyType.Video);
		ShopItem(pages.Find("BuyLives"), BonusManager.enumBonusType.Lives, ButtonBuyItemShop.enumBuyType.Coins);
		ShopItem(pages.Find("BuyLives"), BonusManager.enumBonusType.Lives, ButtonBuyItemShop.enumBuyType.Video);
	}

	static void ShopItem(Transform page, BonusManager.enumBonusType type, ButtonBuyItemShop.enumBuyType buy)
	{
		// The item is named type_buy, e.g. "Cut_Coins", so the two lives items have different
		// names.
		ShopItemForList item = Add<ShopItemForList>(type + "_" + buy, page);
		item.bonusType = type;
		item.buyType = buy;
		item.limitCounter = Label("Limit", item.transform);
		GameObject button = Obj("Button", item.transform, typeof(Image), typeof(Button));
		ButtonBuyItemShop buyButton = button.AddComponent<ButtonBuyItemShop>();
		buyButton.bonusType = type;
		buyButton.buyType = buy;
		buyButton.CoinImage = button.GetComponent<Image>();
		buyButton.backButtonNormal = Blank();
		buyButton.backButtonReplacement = Blank();
		buyButton.text = Label("Text", button.transform);
		item.button = buyButton;
		ItemCounter counter = Add<ItemCounter>("Count", item.transform);
		counter.item = type;
		// The counter's Text is added to the counter's own object, not to a child.
		counter.text = counter.gameObject.AddComponent<Text>();
	}

	// HomeManager wakes before the levels manager: it sets the skin back to Normal that the levels manager checks.
	static void Menu()
	{
		// Globals skips the levels manager here because LevelsManager is called below, after
		// HomeManager is added. The false flag means the menu never uses the easter skin name.
		Globals(false, false);
		Transform pages = Pages("Empty", "Empty", "Home", "Quit", "Settings", "Shop", "BuyCoins", "BuyLives", "GameServicesPopup", "DialogMessage");
		Shop(pages);
		HomeManager home = Add<HomeManager>("HomeManager");
		home.blobAnimItem = new HomeBlobAnimItem[2];
		for (int i = 0; i < home.blobAnimItem.Length; i++)
		{
			home.blobAnimItem[i] = Obj("Blob" + i, pages, typeof(Image)).AddComponent<HomeBlobAnimItem>();
		}
		home.blobAnimSprites = new[] { Blank(), Blank() };
		home.levelSelectorObject = Obj("LevelSelector", pages);
		LevelsManager(false);
		HomeLayout(pages);
	}

	// The home buttons and quit popup that CheckAmazon trims and lays out in store builds.
	static void HomeLayout(Transform pages)
	{
		Transform bottom = Obj("Panel (Bottom Center)", pages.Find("Home"), typeof(RectTransform)).transform;
		// In the two connect event games, the home buttons sit one level deeper, under a
		// BottomBar.
		if (project == BadAssBot.enumProjects.ValentineConnect || project == BadAssBot.enumProjects.EasterConnect)
		{
			bottom = Obj("BottomBar", bottom, typeof(RectTransform)).transform;
		}
		foreach (string name in new[] { "AOD", "ButtonGameServices", "ButtonnewsLetter", "ButtonFacebook", "ButtonShare", "ButtonSettings" })
		{
			// All six buttons start at the same anchored position, (0, 60).
			Obj(name, bottom, typeof(RectTransform), typeof(Button)).GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 60);
		}
		Transform middle = Obj("Panel (Middle Center)", pages.Find("Home"), typeof(RectTransform)).transform;
		Obj("ButtonMoreGame", middle, typeof(RectTransform), typeof(Button));
		// ValentineConnect's play button has a different name from the other projects'.
		Obj(project == BadAssBot.enumProjects.ValentineConnect ? "BACKButtonHomePlay" : "ButtonHomePlay", middle, typeof(RectTransform), typeof(Button));
		// The quit popup is nested as Popups/QuitPopup under the canvas, holding three buttons.
		Transform quit = Obj("QuitPopup", Obj("Popups", pages, typeof(RectTransform)).transform, typeof(RectTransform)).transform;
		foreach (string name in new[] { "ButtonOtherGames", "ButtonYes", "ButtonNo" })
		{
			Obj(name, quit, typeof(RectTransform), typeof(Button));
		}
		// CheckAmazon gets 400 as its maxHomeButtonsPos.
		Add<CheckAmazon>("CheckAmazon").maxHomeButtonsPos = 400;
	}

	static void Loading()
	{
		Globals(false, false);
		// Loading has only the Empty page, under which the LoadingManager object sits.
		Transform canvas = Pages("Empty", "Empty");
		GameObject go = Obj("LoadingManager", canvas);
		LoadingManager loading = go.AddComponent<LoadingManager>();
		loading.uiSlider = Add<Slider>("Slider", canvas);
		loading.tutoPopupManager = Add<TutoPopupManager>("TutoPopup", canvas);
	}

	static void LevelSelectorScene(bool easter)
	{
		Globals(easter);
		Transform pages = Pages("Empty", "Empty", "Shop", "BuyCoins", "BuyLives", "FacebookPopup", "DialogMessage");
		Shop(pages);
		GameObject root = Obj("UIRoot", pages, typeof(RectTransform));
		// The manager's objects form the chain UIRoot, LevelList, Scroll, Content, Map. The scroll
		// content and the map share one RectTransform.
		NixLevelSelectorManagerV2 manager = Obj("LevelSelectorManager", root.transform).AddComponent<NixLevelSelectorManagerV2>();
		manager.uiRoot = root;
		manager.levelList = Obj("LevelList", root.transform);
		manager.scrollRect = Obj("Scroll", manager.levelList.transform).AddComponent<ScrollRect>();
		manager.scrollRect.content = Obj("Content", manager.scrollRect.transform).AddComponent<RectTransform>();
		manager.map = Obj("Map", manager.scrollRect.content).AddComponent<NixLevelMapOptimizerV2>();
		manager.map.content = manager.scrollRect.content;
		manager.map.prefabLevelButton = LevelButton();
		manager.mapCloud = Obj("MapCloud", root.transform);
		manager.btnHome = Obj("BtnHome", root.transform, typeof(Button));
		manager.btnBack = Obj("BtnBack", root.transform, typeof(Button));
		manager.txtStars = Label("Stars", root.transform);
		// A single setup of type Levels with a pack amount of 1.
		manager.levelSetups.Add(new NixItemsForManager { selectorType = NixItemsForManager.enumSelectorType.Levels, packAmount = 1 });
		manager.prefabsGameObjectToDestroyAtPlay = Obj("EditorPreview", root.transform);
		LevelSelector selector = Add<LevelSelector>("LevelGrid", root.transform);
		selector.grid = Add<GridLayoutGroup>("Grid", selector.transform);
		// The grid selector reuses the map's level button prefab, so both build identical buttons.
		selector.prefabLevelButton = manager.map.prefabLevelButton;
	}

	static GameObject LevelButton()
	{
		GameObject button = Obj("BtnLevel", null, typeof(RectTransform), typeof(Image), typeof(Button));
		BtnLevel2 level = button.AddComponent<BtnLevel2>();
		level.label = Label("Label", button.transform);
		level.lockImage = Obj("Lock", button.transform, typeof(Image));
		// Three star objects in order, from Star1 to Star3.
		level.starImages = new[] { Obj("Star1", button.transform), Obj("Star2", button.transform), Obj("Star3", button.transform) };
		return EngineLoop.MakePrefab(button);
	}
}
