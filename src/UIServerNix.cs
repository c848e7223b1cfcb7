/*
 * Maps page children by name, hides them all on wake and shows the default page on start. ShowPage
 * switches pages by name, hiding the previous one, and keeps goBackToPage as a comma-separated
 * chain of pages to return to. Overlay pages are tracked in pagesOver and stay up when the main
 * page changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIServerNix : MonoBehaviour
{
	public static UIServerNix main;

	public string defaultPage = "Empty";

	public string _currentPage = string.Empty;

	public string goBackToPage = string.Empty;

	public List<string> pagesOver = new List<string>();

	// The children of this object that are pages (hidden at Awake, shown by name); other children are left alone.
	public List<string> pageNames = new List<string>
	{
		"Empty", "Home", "Quit", "Settings", "Shop", "BuyCoins", "BuyLives", "BuyLivesPopup", "FacebookPopup",
		"GameServicesPopup", "GameUI", "Pause", "Goal", "Tutorial", "TutorialPopup", "GoalPopupBooster", "YouWin",
		"YouLose", "DialogMessage", "Shuffle", "BoosterCut", "BoosterSwitch", "BoosterFinger"
	};

	Dictionary<string, GameObject> pages = new Dictionary<string, GameObject>();

	public bool isDefaultPage
	{
		get { return _currentPage == defaultPage; }
	}

	protected virtual void Awake()
	{
		// The last instance to wake becomes main.
		main = this;
		FindPages();
		foreach (GameObject page in pages.Values)
		{
			page.SetActive(false);
		}
	}

	protected virtual void Start()
	{
		if (_currentPage == string.Empty)
		{
			ShowPage(defaultPage);
		}
	}

	void FindPages()
	{
		pages.Clear();
		foreach (Transform child in transform)
		{
			// Only the first child with a listed name is kept; later ones of that name are
			// ignored.
			if (pageNames.Contains(child.name) && !pages.ContainsKey(child.name))
			{
				pages.Add(child.name, child.gameObject);
			}
		}
	}

	public GameObject GetPage(string name)
	{
		GameObject page;
		if (pages.TryGetValue(name, out page) && page != null)
		{
			return page;
		}
		// A name not mapped is looked up among direct children and cached, even if it is not in
		// pageNames.
		Transform t = transform.Find(name);
		if (t != null)
		{
			pages[name] = t.gameObject;
			return t.gameObject;
		}
		return null;
	}

	public void ShowPage(string name)
	{
		ShowPage(name, string.Empty);
	}

	// Hides the current page and shows this one; backTo is where Common.goBackToPreviousPageIfAvailable returns.
	public void ShowPage(string name, string backTo)
	{
		// No backTo clears the chain. A backTo equal to the current page is put in front of a
		// non-empty chain; any other starts it anew. E.g. on Shop with chain Home,
		// ShowPage("BuyCoins", "Shop") gives "Shop,Home".
		if (string.IsNullOrEmpty(backTo))
		{
			goBackToPage = string.Empty;
		}
		else if (goBackToPage != string.Empty && backTo == _currentPage)
		{
			goBackToPage = backTo + "," + goBackToPage;
		}
		else
		{
			goBackToPage = backTo;
		}
		string old = _currentPage;
		_currentPage = name;
		// Going to the default page unpauses the game.
		if (name == defaultPage && GlobalManager.Instance != null)
		{
			GlobalManager.Instance.SetPause(false);
		}
		GameObject page = GetPage(name);
		if (page == null)
		{
			Debug.LogWarning("UIServer: no page " + name);
		}
		else if (!page.activeSelf)
		{
			page.SetActive(true);
		}
		// The old page is hidden only when it differs from the new one, so showing the current
		// page again leaves it up; with no old page nothing is hidden.
		if (old != name && old != string.Empty)
		{
			GameObject oldPage = GetPage(old);
			if (oldPage != null && oldPage.activeSelf && old != _currentPage)
			{
				oldPage.SetActive(false);
			}
		}
	}

	// Shows a page on top of the current one without hiding it.
	public void ShowPageOver(string name)
	{
		// A name is listed once even if shown twice; HidePageOver removes it and hides the page.
		if (!pagesOver.Contains(name))
		{
			pagesOver.Add(name);
		}
		GameObject page = GetPage(name);
		if (page != null && !page.activeSelf)
		{
			page.SetActive(true);
		}
	}

	public void HidePageOver(string name)
	{
		pagesOver.Remove(name);
		GameObject page = GetPage(name);
		if (page != null && page.activeSelf)
		{
			page.SetActive(false);
		}
	}
}
