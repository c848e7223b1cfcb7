/*
 * setLevel fills the button from a zero-based index (the label and object name show idx + 1), the
 * unlocked flag and a star count. OnClick stores the index in GlobalManager, tracks a selection
 * event and loads the game scene for the current game type.
 */
using UnityEngine;
using UnityEngine.UI;

// A level's button: number, stars, lock; an unlocked one starts its level.
public class BtnLevel2 : MonoBehaviour
{
	public Text label;

	public GameObject[] starImages;

	public GameObject lockImage;

	public int index = -1;

	public bool unlocked;

	public int stars;

	public bool isLocked
	{
		get { return !unlocked; }
	}

	void Awake()
	{
		Button button = GetComponent<Button>();
		if (button != null)
		{
			button.onClick.AddListener(OnClick);
		}
	}

	public void setLevel(int idx, bool isUnlocked, int starCount)
	{
		index = idx;
		unlocked = isUnlocked;
		stars = starCount;
		gameObject.name = "Level_" + (idx + 1);
		if (label != null)
		{
			label.text = (idx + 1).ToString();
		}
		for (int i = 0; starImages != null && i < starImages.Length; i++)
		{
			if (starImages[i] != null)
			{
				// Star image i shows only for an unlocked level with i < stars. For example, stars
				// = 2 with three images shows the first two.
				starImages[i].SetActive(unlocked && i < stars);
			}
		}
		if (lockImage != null)
		{
			lockImage.SetActive(!unlocked);
		}
	}

	public void OnClick()
	{
		if (!unlocked || index < 0)
		{
			return;
		}
		// This uses the same 0.35 s debounce shared through Prefs.lastClick as the other buttons.
		if (Time.time - Prefs.Instance.lastClick < 0.35f)
		{
			return;
		}
		Prefs.Instance.lastClick = Time.time;
		AudioAssistant.Shot("nextPage");
		GlobalManager.Instance.currentLevelIdx = index;
		if (GameTypeManager.Instance.IsBlobPartyEaster2016)
		{
			// The level number is padded to five digits: index 6 tracks as "00007".
			PluginScript.Instance.track("LevelSelectorEaster2016/Level/" + (index + 1).ToString("D5"));
			LoadingManager.LoadLevel(LoadingManager.enumSceneToLoad.BlobPartyEaster2016Game);
		}
		else
		{
			PluginScript.Instance.track("LevelSelector/Level/" + (index + 1).ToString("D5"));
			LoadingManager.LoadLevel(LoadingManager.enumSceneToLoad.Game);
		}
	}
}
