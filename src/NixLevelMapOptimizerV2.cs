/*
 * Builds the level selector map under a parent transform: background pieces stacked over the map's
 * height, clouds alternating left and right, and one BtnLevel2 per level from levelIdxStart, or in
 * Packs mode one per pack. Start asks NixLevelSelectorManagerV2 to build the map only when this is
 * that manager's map and nothing has been built yet. InitMap calls cleanUp first, so the packs,
 * levels and decor lists hold only what the latest build made. Buttons climb by itemSpacing from
 * bottomMargin and sway sideways along a sine curve.
 */
using System.Collections.Generic;
using UnityEngine;

// The level selector's map: backgrounds and clouds, and a level button (BtnLevel2) per level of the pack,
// locked past the last unlocked level. In Packs mode a button per pack, opening its first level.
public class NixLevelMapOptimizerV2 : MonoBehaviour
{
	public GameObject[] prefabBackground;

	public GameObject prefabCloud;

	public GameObject prefabBackgroundLast;

	public Color[] backColors;

	public Color[] cloudColors;

	public Material backgroundMaterial;

	public Material cloudMaterial;

	public int levelPacksAmount = 1;

	public int levelIdxStart;

	public NixItemsForManager.enumSelectorType selectorType = NixItemsForManager.enumSelectorType.Levels;

	public int maxItemsAmount;

	public float topMargin;

	public float bottomMargin;

	public int cloudsAmount;

	public GameObject prefabLevelButton;

	public Transform content;

	public float itemSpacing = 150f;

	public float itemSwing = 180f;

	public List<BtnLevel2> packs = new List<BtnLevel2>();

	public List<BtnLevel2> levels = new List<BtnLevel2>();

	public List<BtnLevel2> levels_ordered = new List<BtnLevel2>();

	List<GameObject> decor = new List<GameObject>();

	bool built;

	/// <summary>
	/// Everything built is parented here: content when it is set, otherwise this object.
	/// </summary>
	Transform Parent
	{
		get { return content != null ? content : transform; }
	}

	void Start()
	{
		// If InitMap has already run, built is true and Start leaves the map as it is.
		if (!built && NixLevelSelectorManagerV2.Instance != null && NixLevelSelectorManagerV2.Instance.map == this)
		{
			NixLevelSelectorManagerV2.Instance.buildLevelSelector();
		}
	}

	public void InitMap()
	{
		cleanUp();
		built = true;
		LevelsManagerPrefab manager = LevelsManagerPrefab.Instance;
		// Levels shown: at most maxItemsAmount, never past the end of the level list, and zero
		// when levelIdxStart is beyond it. With 100 levels, start 90 and maxItemsAmount 20, count
		// is 10.
		int count = Mathf.Max(0, Mathf.Min(maxItemsAmount, manager.levels.Count - levelIdxStart));
		int lastUnlocked = Common.getLastUnlockedLevelIndex();
		int packCount = Mathf.Max(1, levelPacksAmount);
		// Levels per pack, rounded up and at least one: 10 levels over 3 packs gives 4, so the
		// packs start at offsets 0, 4 and 8.
		int perPack = Mathf.Max(1, Mathf.CeilToInt(count / (float)packCount));
		// The height counts at least one slot, so an empty map still has room for its decor.
		float height = bottomMargin + topMargin + Mathf.Max(1, count) * itemSpacing;
		BuildDecor(packCount, height);
		if (selectorType == NixItemsForManager.enumSelectorType.Packs)
		{
			// Stops before a pack would start past the last level: with 4 levels and 3 packs,
			// perPack is 2 and only packs at 0 and 2 are made.
			for (int p = 0; p < packCount && p * perPack < count; p++)
			{
				int first = levelIdxStart + p * perPack;
				// A pack is unlocked when its first level is; its button shows no stars, and packs
				// are spaced by a whole pack's worth of level spacing.
				BtnLevel2 item = NewItem(p, first, first <= lastUnlocked, 0, perPack * itemSpacing);
				packs.Add(item);
			}
			return;
		}
		for (int i = 0; i < count; i++)
		{
			int idx = levelIdxStart + i;
			LevelProfile level = manager.levels[idx];
			BtnLevel2 item = NewItem(i, idx, idx <= lastUnlocked, level.Stars, itemSpacing);
			levels.Add(item);
			levels_ordered.Add(item);
		}
	}

	BtnLevel2 NewItem(int place, int levelIdx, bool unlocked, int stars, float spacing)
	{
		GameObject go = prefabLevelButton != null ? Instantiate(prefabLevelButton) : new GameObject("Level");
		go.transform.SetParent(Parent, false);
		go.transform.localScale = Vector3.one;
		// Sideways sway from the place index: place 0 sits at x 0, place 1 at about 0.78 of
		// itemSwing, and place 2 at about 0.97.
		go.transform.localPosition = new Vector3(Mathf.Sin(place * 0.9f) * itemSwing, bottomMargin + place * spacing, 0f);
		go.SetActive(true);
		BtnLevel2 item = go.GetComponent<BtnLevel2>();
		// A button made from a blank GameObject, or from a prefab without the component, gets one
		// added so setLevel always has a target.
		if (item == null)
		{
			item = go.AddComponent<BtnLevel2>();
		}
		item.setLevel(levelIdx, unlocked, stars);
		return item;
	}

	void BuildDecor(int count, float height)
	{
		// Each background covers an equal share of the height; count is at least 1 from InitMap.
		// The last piece uses prefabBackgroundLast when set, the others cycle through
		// prefabBackground, and a missing prefab leaves a gap.
		float part = height / count;
		for (int b = 0; b < count; b++)
		{
			GameObject prefab = b == count - 1 && prefabBackgroundLast != null ? prefabBackgroundLast
				: (prefabBackground != null && prefabBackground.Length > 0 ? prefabBackground[b % prefabBackground.Length] : null);
			if (prefab == null)
			{
				continue;
			}
			GameObject bg = Instantiate(prefab);
			bg.name = "Background_" + b;
			bg.transform.SetParent(Parent, false);
			bg.transform.localPosition = new Vector3(0f, b * part, 0f);
			bg.SetActive(true);
			Tint(bg, backColors, b, backgroundMaterial);
			decor.Add(bg);
		}
		if (prefabCloud == null)
		{
			return;
		}
		for (int c = 0; c < cloudsAmount; c++)
		{
			GameObject cloud = Instantiate(prefabCloud);
			cloud.name = "Cloud_" + c;
			cloud.transform.SetParent(Parent, false);
			// Clouds alternate sides and sit at the middle of equal bands: with height 1000 and 4
			// clouds they are at 125, 375, 625 and 875.
			cloud.transform.localPosition = new Vector3((c % 2 == 0 ? -1f : 1f) * itemSwing, (c + 0.5f) * height / Mathf.Max(1, cloudsAmount), 0f);
			cloud.SetActive(true);
			Tint(cloud, cloudColors, c, cloudMaterial);
			decor.Add(cloud);
		}
	}

	static void Tint(GameObject go, Color[] colors, int i, Material material)
	{
		SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
		if (sprite == null)
		{
			return;
		}
		if (colors != null && colors.Length > 0)
		{
			// Colours cycle by index, so when there are fewer colours than pieces they repeat.
			sprite.color = colors[i % colors.Length];
		}
		if (material != null)
		{
			sprite.material = material;
		}
	}

	/// <summary>
	/// Destroys what the last build made and empties every list. levels_ordered holds the same
	/// buttons as levels, so it is only cleared. Resetting built lets Start build again.
	/// </summary>
	public void cleanUp()
	{
		foreach (BtnLevel2 item in levels)
		{
			if (item != null)
			{
				Destroy(item.gameObject);
			}
		}
		foreach (BtnLevel2 item in packs)
		{
			if (item != null)
			{
				Destroy(item.gameObject);
			}
		}
		foreach (GameObject go in decor)
		{
			if (go != null)
			{
				Destroy(go);
			}
		}
		levels.Clear();
		levels_ordered.Clear();
		packs.Clear();
		decor.Clear();
		built = false;
	}
}
