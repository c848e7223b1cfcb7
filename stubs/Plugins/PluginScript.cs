// Stand-in for the ads/analytics/share/promo plugin: logs what the game asks; no network.
using System.Collections.Generic;
using UnityEngine;

public static class PluginProps
{
	public enum AdUserPos { TOPLEFT, TOP, TOPRIGHT, LEFT, CENTER, RIGHT, BOTTOMLEFT, BOTTOM, BOTTOMRIGHT }
	public enum AdUserType { BANNER, SQUARE }

	[System.Serializable]
	public class AdUser
	{
		public AdUserPos position;
		public AdUserType type;
		public AdUser(AdUserPos position, AdUserType type) { this.position = position; this.type = type; }
	}
}

public class PluginScript : MonoBehaviour
{
	static PluginScript instance;

	// Every scene holds one; its Awake sets it.
	public static PluginScript Instance { get { return instance; } }

	public bool pub = true;
	// Ad slots by index: 0 is the level banner (GameManager, LoadingManager).
	public List<PluginProps.AdUser> listAds = new List<PluginProps.AdUser>
	{
		new PluginProps.AdUser(PluginProps.AdUserPos.BOTTOM, PluginProps.AdUserType.BANNER),
		new PluginProps.AdUser(PluginProps.AdUserPos.CENTER, PluginProps.AdUserType.SQUARE)
	};
	public string googlshare { get { return "https://play.google.com/store/apps/details?id=" + AndroidPlugin.Core.PackageName; } }
	public string minipage = "http://www.gamestudio.example/";
	public string newsletterURl = "http://www.gamestudio.example/newsletter/";
	public string moreGamesURl = "http://www.gamestudio.example/moregames/";
	public string otherGamesURl = "http://www.gamestudio.example/othergames/";
	public string facebookURl = "http://www.gamestudio.example/facebook/";

	void Awake()
	{
		if (instance == null)
			instance = this;
	}

	public void showPub(int index, int x, int y)
	{
		if (!pub)
			return;
		Debug.Log("[Plugin] showPub " + index);
	}

	public void hidePub(int index)
	{
		Debug.Log("[Plugin] hidePub " + index);
	}

	public void track(string evt)
	{
		Debug.Log("[Plugin] track " + evt);
	}

	public void share(string text, string subject, string title, string url)
	{
		Debug.Log("[Plugin] share \"" + text + "\" (" + subject + ", " + title + ") " + url);
	}

	public void showMoreGames() { Open(moreGamesURl); }
	public void showOtherGames() { Open(otherGamesURl); }
	public void showMagmaFacebook() { Open(facebookURl); }

	public void showPromo()
	{
		Debug.Log("[Plugin] showPromo");
	}

	public void submitAchievement(string id)
	{
		Debug.Log("[Plugin] submitAchievement " + id);
	}

	void Open(string url)
	{
		Debug.Log("[Plugin] open " + url);
		Application.OpenURL(url);
	}
}
