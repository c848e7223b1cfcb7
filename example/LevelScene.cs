/*
 * Builds the level scene by code, choosing each game's own classes at run time. Main2 creates the
 * shared managers, three cameras, an engine object with assistants picked per game family, the
 * content prefabs, the UI pages with their boosters, and the tutorial and game managers, then ends
 * with the promo and ad area. Family maps the registered project to a class-name prefix. Kit turns
 * a part name into the first concrete type found under that prefix, then under Match2, Match and
 * no prefix. Prefab, ChipPrefab and Effect hand the objects they build to EngineLoop.MakePrefab.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// The level scene (Main2): each game uses its own classes (Match2*/Match*, SameGame*, Link*, Slide*).
public static partial class Scenes
{
	/// <summary>
	/// Reads the static project field that Register sets, so it must not run before Register. Every
	/// project not listed, e.g. BlobParty, falls to "Match2". Kit, and the Link checks here, in
	/// Shop and in LevelsManager, compare against these exact strings.
	/// </summary>
	static string Family()
	{
		switch (project)
		{
			case BadAssBot.enumProjects.SameGame:
				return "SameGame";
			case BadAssBot.enumProjects.SlideSaintPatrick:
			case BadAssBot.enumProjects.Slide3:
				return "Slide";
			case BadAssBot.enumProjects.FruityConnect:
			case BadAssBot.enumProjects.ValentineConnect:
			case BadAssBot.enumProjects.EasterConnect:
				return "Link";
			default:
				return "Match2";
		}
	}

	// The game's own class for a part (e.g. SameGameChip), else the match kit's (MatchChip, Match2SessionAssistant), else the common one (VerticalBomb).
	static Type Kit(string part)
	{
		// The family prefix comes first so the game's own class wins. For family "SameGame" and
		// part "Chip" the names tried are SameGameChip, Match2Chip, MatchChip and then Chip. When
		// the family is "Match2", the first two names are the same and give the same result.
		foreach (string prefix in new[] { Family(), "Match2", "Match", "" })
		{
			// Assembly.GetType needs the full type name, so only classes in the global namespace
			// of GameManager's assembly are found with these bare prefixes.
			Type t = typeof(GameManager).Assembly.GetType(prefix + part);
			// An abstract class found under one prefix is passed over, so the search goes on to
			// the next prefix and AddComponent always gets a type it can create.
			if (t != null && !t.IsAbstract)
			{
				return t;
			}
		}
		// Nothing here catches this, so one part without a class stops the whole scene from being
		// built.
		throw new Exception("no class for " + part);
	}

	/// <summary>
	/// Makes an object with a SpriteRenderer and a blank sprite, then adds one Kit-resolved
	/// component per part, in the order given. For example, Slot gets the classes for Slot,
	/// SlotForChip, SlotGravity and SlotGenerator.
	/// </summary>
	static GameObject Prefab(string name, params string[] parts)
	{
		GameObject go = Obj(name, null, typeof(SpriteRenderer));
		go.GetComponent<SpriteRenderer>().sprite = Blank();
		foreach (string part in parts)
		{
			go.AddComponent(Kit(part));
		}
		return EngineLoop.MakePrefab(go);
	}

	static GameObject ChipPrefab(string kind)
	{
		// Chips also get an Animation and a 0.6 by 0.6 BoxCollider2D, then two kit components: the
		// generic Chip class and the class of the kind. For a SimpleChip in a Link game, that is
		// the first existing of LinkSimpleChip, Match2SimpleChip, MatchSimpleChip or SimpleChip.
		GameObject go = Obj(kind, null, typeof(SpriteRenderer), typeof(Animation));
		go.GetComponent<SpriteRenderer>().sprite = Blank();
		go.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
		go.AddComponent(Kit("Chip"));
		go.AddComponent(Kit(kind));
		return EngineLoop.MakePrefab(go);
	}

	/// <summary>
	/// With no component types given, as for the DarkHit effect, the object holds only its
	/// Transform.
	/// </summary>
	static GameObject Effect(string name, params Type[] components)
	{
		return EngineLoop.MakePrefab(Obj(name, null, components));
	}

	/// <summary>
	/// The easter flag only reaches Globals, which passes it on to LevelsManager to pick the level
	/// set's skin name.
	/// </summary>
	static void Main2(bool easter)
	{
		Globals(easter);
		Obj("UICamera", null, typeof(Camera));
		GameObject fieldCamera = Obj("FieldCamera", null, typeof(Camera), typeof(FieldCamera));
		// Unity cameras face +z by default, so at z -10 this camera sits in front of objects
		// placed at z 0.
		fieldCamera.transform.position = new Vector3(0, 0, -10);

		GameObject engine = Obj("MatchEngine");
		engine.AddComponent(Kit("FieldAssistant"));
		engine.AddComponent(Kit("SessionAssistant"));
		// The cast needs the Kit-resolved class to derive from ControlAssistant, or it throws.
		// Player.SlotOnScreen converts slot positions to screen points through the controlCamera
		// set here.
		ControlAssistant control = (ControlAssistant)engine.AddComponent(Kit("ControlAssistant"));
		control.controlCamera = fieldCamera.GetComponent<Camera>();
		engine.AddComponent(Kit("AnimationAssistant"));
		// The berry store and content assistants are fixed classes, the same for every family.
		engine.AddComponent<MatchBerryStoreAssistant>();
		ContentAssistant content = engine.AddComponent<MatchContentAssistant>();
		content.prefabs.Add(Prefab("Slot", "Slot", "SlotForChip", "SlotGravity", "SlotGenerator"));
		// The same six chip kinds are added for every family; only the class behind each one
		// changes with Kit.
		foreach (string kind in new[] { "SimpleChip", "SimpleBomb", "CrossBomb", "ColorBomb", "StoneChip", "SugarChip" })
		{
			content.prefabs.Add(ChipPrefab(kind));
		}
		if (Family() == "Link")
		{
			content.prefabs.Add(ChipPrefab("VerticalBomb"));
		}
		// For these parts the prefab's name and its single component share one name.
		foreach (string part in new[] { "Block", "Weed", "Branch", "UnbreakableBlock", "Jelly", "Wall" })
		{
			content.prefabs.Add(Prefab(part, part));
		}
		content.prefabs.Add(Effect("M_2D_DarkHit_01 (S=1.00)"));
		// The Score label is parented to the bubble before MakePrefab is called on it.
		GameObject bubble = Obj("ScoreBubble", null, typeof(MatchScoreBubble));
		Label("Score", bubble.transform);
		content.prefabs.Add(EngineLoop.MakePrefab(bubble));

		// GameUI is the default page. Every name listed becomes a child of the canvas, and the
		// Find calls below look the children up by these names. Renaming one here without renaming
		// its Find makes Find return null, and the .gameObject after it then throws.
		Transform pages = Pages("GameUI", "GameUI", "Pause", "Goal", "Tutorial", "TutorialPopup", "GoalPopupBooster", "YouWin", "YouLose",
			"DialogMessage", "Shuffle", "BoosterCut", "BoosterSwitch", "BoosterFinger", "Shop", "BuyCoins", "BuyLives", "BuyLivesPopup");
		Shop(pages);
		pages.Find("Goal").gameObject.AddComponent<GoalPopup>();
		LinkGoalPopup linkGoal = pages.Find("GoalPopupBooster").gameObject.AddComponent<LinkGoalPopup>();
		linkGoal.boosters = Obj("Boosters", linkGoal.transform);
		// The numbers 1 to 3 are both the button name suffix and the value passed to
		// ActiveBooster. The out argument fills the matching Ok image field.
		linkGoal.btn_Move = PreLevelBooster(linkGoal, 1, out linkGoal.btn_MoveOk);
		linkGoal.btn_Color = PreLevelBooster(linkGoal, 2, out linkGoal.btn_ColorOk);
		linkGoal.btn_Bomb = PreLevelBooster(linkGoal, 3, out linkGoal.btn_BombOk);
		pages.Find("BoosterCut").gameObject.AddComponent<MatchBoosterCut>();
		pages.Find("BoosterSwitch").gameObject.AddComponent<MatchBoosterSwitch>();
		pages.Find("BoosterFinger").gameObject.AddComponent<MatchBoosterFinger>();
		// Add creates a child named "Title" on each booster page, so the path "BoosterCut/Title"
		// finds it on the same line. ScreenView reads "<page>/Title" to print a title.
		Add<CutBoosterTittle>("Title", pages.Find("BoosterCut")).title = Label("Text", pages.Find("BoosterCut/Title"));
		Add<SwitchBoosterTittle>("Title", pages.Find("BoosterSwitch")).title = Label("Text", pages.Find("BoosterSwitch/Title"));
		Add<FingerBoosterTittle>("Title", pages.Find("BoosterFinger")).title = Label("Text", pages.Find("BoosterFinger/Title"));

		// Built before GameManager: its Start (the tutorial levels) runs first, as in the scene.
		TutorialManager tutorial = Add<TutorialManager>("TutorialManager");
		tutorial.tutoPopup = Add<TutorialPopup>("Popup", pages.Find("TutorialPopup"));
		tutorial.tutoPopup.message = Label("Message", tutorial.tutoPopup.transform);
		// The hand is a root object and starts inactive. ScreenView.Tutorial prints tutorial lines
		// only while it is active.
		tutorial.tutoHand = Obj("Hand", null, typeof(SpriteRenderer));
		tutorial.tutoHand.SetActive(false);
		GameObject ui = pages.Find("GameUI").gameObject;
		GameManager game = Add<GameManager>("GameManager");
		game.uiRootGame = pages.gameObject;
		game.plopFX = Effect("PlopFX");
		game.shuffleFX = Effect("ShuffleFX");
		game.shuffleEndFX = Effect("ShuffleEndFX");
		game.trailNix = Effect("Trail", typeof(SpriteRenderer), typeof(MoveTrail));
		game.colorTargetBarMain = Add<ColorTargetBar>("ColorTargets", ui.transform);
		// Has one target object per possible colour, LevelProfile.maxColors in all, named Target0
		// upward.
		game.colorTargetBarMain.items = new GameObject[LevelProfile.maxColors];
		for (int i = 0; i < game.colorTargetBarMain.items.Length; i++)
		{
			game.colorTargetBarMain.items[i] = Obj("Target" + i, game.colorTargetBarMain.transform);
		}
		game.sugarTargetBarMain = Obj("SugarTargets", ui.transform);
		game.blockTargetBarMain = Obj("BlockTargets", ui.transform);
		game.stoneTargetBarMain = Obj("StoneTargets", ui.transform);
		game.jellyTargetBarMain = Obj("JellyTargets", ui.transform);
		game.branchTargetBarMain = Obj("BranchTargets", ui.transform);
		game.topBarMoveCounterText = Obj("Moves", ui.transform, typeof(Text));
		game.topBarTimerCounterText = Obj("Timer", ui.transform, typeof(Text));
		game.WinPopupCoinText = Label("Coins", pages.Find("YouWin"));
		game.JellyTrailTexture = Blank();
		GameObject bomb = Obj("BombDrop", null, typeof(SpriteRenderer));
		BombDrop drop = bomb.AddComponent<BombDrop>();
		drop.Srenderer = bomb.GetComponent<SpriteRenderer>();
		(drop.SimplebombSprite, drop.crossBombSprite, drop.VerticalBombSprite, drop.HorizontalBombSprite) = (Blank(), Blank(), Blank(), Blank());
		// Both the colour bomb sprites and the bomb colours have seven entries.
		drop.ColorBombSprites = new[] { Blank(), Blank(), Blank(), Blank(), Blank(), Blank(), Blank() };
		drop.BombColors = new[] { Color.blue, Color.green, new Color(1f, 0.5f, 0f), new Color(1f, 0.5f, 0.8f), new Color(0.5f, 0f, 0.5f), Color.red, Color.yellow };
		game.BombDropPrefab = EngineLoop.MakePrefab(bomb);
		game.snowGameObject = Obj("Snow", ui.transform);
		game.rainGameObject = Obj("Rain", ui.transform);
		// BottomBarButtonImagesToGray is added to rather than replaced, so the list already exists
		// on GameManager.
		game.BottomBarButtonImagesToGray.Add(Obj("BoosterBar", ui.transform, typeof(Image)).GetComponent<Image>());
		BoosterList(ui.transform);

		GameObject background = Obj("Background", null, typeof(Image));
		background.AddComponent<BackgroundManager>();
		background.AddComponent<BackgroundManagerBis>().BGs = new[] { Blank(), Blank() };

		// The Link effect given to VALUESMANAGER is a prefab with only a SpriteRenderer.
		Obj("Values").AddComponent<VALUESMANAGER>().LinkPrefab = Effect("Link", typeof(SpriteRenderer));
		// Runs last because it needs both the pages and the GameManager that are already set up.
		StorePromo(pages, game);
	}

	// The promo bar of the pause and end pages (another game, its store page) and the banner area sized for the ad.
	static void StorePromo(Transform pages, GameManager game)
	{
		// The bottom bar background is created on the GameUI page and handed to the game manager.
		Transform ui = pages.Find("GameUI");
		game.UIGameBottomBarBack = Obj("BottomBarBack", ui, typeof(Image)).GetComponent<Image>();
		// Each of the three pages gets its own object named BottomAutoPromo. Player's "click
		// BottomAutoPromo" presses whichever of them FindObjectsOfType returns first.
		foreach (string page in new[] { "Pause", "YouWin", "YouLose" })
		{
			// The Image and Button are added before BottomAutoPromo so the lines below can point
			// its fields at them.
			BottomAutoPromo promo = Obj("BottomAutoPromo", pages.Find(page), typeof(RectTransform), typeof(Image), typeof(Button)).AddComponent<BottomAutoPromo>();
			promo.BottomBarBack = promo.GetComponent<Image>();
			promo.gameIcon = Obj("Icon", promo.transform, typeof(Image)).GetComponent<Image>();
			promo.gameNameText = Label("Name", promo.transform);
			promo.childrenGameObjects = new[] { promo.gameIcon.gameObject, promo.gameNameText.gameObject };
			foreach (BadAssBot.enumProjects other in new[] { BadAssBot.enumProjects.BlobParty, BadAssBot.enumProjects.FruitParty, BadAssBot.enumProjects.SameGame })
			{
				// The package name is built from the lowercased project name; for example,
				// BlobParty gives "com.example.game.blobparty".
				promo.items.Add(new BottomAutoPromo.BottomItem { gameName = other.ToString(), icon = Blank(), packageName = "com.example.game." + other.ToString().ToLower(), isMatchEngineGame = true, project = other });
			}
		}
		GameObject banner = Obj("Banner", ui, typeof(RectTransform));
		// The scaler goes on the pages canvas with a portrait reference of 1080 by 1920.
		// AdsSprite_Match gets that same canvas.
		pages.gameObject.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1080, 1920);
		AdsSprite_Match ads = banner.AddComponent<AdsSprite_Match>();
		ads.canvas = pages.GetComponent<Canvas>();
		ads.indexPubPluginScript = 0;
		ads.resizeHeight = true;
	}

	// A pre-level booster of link games (1 +5 moves, 2 one colour fewer, 3 two bombs) and its "selected" mark.
	static Button PreLevelBooster(LinkGoalPopup popup, int booster, out Image ok)
	{
		// The buttons are named Booster1 to Booster3 under the popup's boosters object. The lambda
		// captures the booster parameter, so each button passes its own number.
		Button button = Obj("Booster" + booster, popup.boosters.transform, typeof(Image), typeof(Button)).GetComponent<Button>();
		button.onClick.AddListener(() => popup.ActiveBooster(booster));
		ok = Obj("Ok", button.transform, typeof(Image)).GetComponent<Image>();
		return button;
	}

	// The game page's boosters: those of the level's limitation are shown (switch adds a move: not in time levels).
	static void BoosterList(Transform ui)
	{
		// Switch is listed only for move levels. The other four boosters are listed for both move
		// and time levels.
		GameObject list = Obj("BoosterList", ui, typeof(RectTransform), typeof(MatchBoosterList));
		BoosterButton(list.transform, BonusManager.enumBonusType.Cut, "BoosterCut", Limitation.Moves, Limitation.Time);
		BoosterButton(list.transform, BonusManager.enumBonusType.Switch, "BoosterSwitch", Limitation.Moves);
		BoosterButton(list.transform, BonusManager.enumBonusType.Finger, "BoosterFinger", Limitation.Moves, Limitation.Time);
		// Shake and Freebombs have an empty page. Their extra components are added through the
		// returned button's gameObject.
		BoosterButton(list.transform, BonusManager.enumBonusType.Shake, "", Limitation.Moves, Limitation.Time).gameObject.AddComponent<MatchBoosterShake>();
		BoosterButton(list.transform, BonusManager.enumBonusType.Freebombs, "", Limitation.Moves, Limitation.Time).gameObject.AddComponent<MatchBoosterFreeBombs>();
	}

	/// <summary>
	/// The object is named "Booster" plus the enum name, e.g. BoosterShake. It holds a
	/// MatchBoosterButton and is returned as its base BoosterButton.
	/// </summary>
	static BoosterButton BoosterButton(Transform list, BonusManager.enumBonusType type, string page, params Limitation[] limitations)
	{
		GameObject go = Obj("Booster" + type, list, typeof(RectTransform), typeof(Image));
		MatchBoosterButton button = go.AddComponent<MatchBoosterButton>();
		button.bonusType = type;
		button.page = page;
		// limitationMask is appended to, so the list must already exist on MatchBoosterButton.
		button.limitationMask.AddRange(limitations);
		button.counter = Label("Count", go.transform);
		return button;
	}
}
