using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Cloud;

public class BonusManager : DataBehaviour {


	private bool started = false;
	public PlayerPreferenceString bonusPref;
	public PlayerPreference bonusVersion;

	public int maxLives = 5;
	public int lifeCoinsCost = 5;

	public enum enumBonusType
	{
		None,
		Freebombs,
		Cut,
		Switch,
		Shake,
		Finger,
		Coins,
		Lives,
		MoreMoves,
		MoreTime,
		boosterMove,
		boosterColor,
		boosterBomb
	}

	Dictionary<enumBonusType, int> bonus = new Dictionary<enumBonusType, int>() ;


	public enum enumLastVideoRequestType
	{
		Coins = 0,
		Live = 1,
		MoreMoves = 2,
		MoreTime = 3
	}


	static BonusManager __instance = null;
	
	
	public static BonusManager Instance 
	{
		
		get {
			if(__instance == null)
			{
				__instance = FindObjectOfType<BonusManager>();
				__instance.Start();
			}
			
			return __instance;
		}
	}

	public static int GetBonusPrice(BonusManager.enumBonusType type)
	{
		switch (type) {
		case BonusManager.enumBonusType.Freebombs:
			return 50;
		case BonusManager.enumBonusType.Cut :
			return 5;
		case BonusManager.enumBonusType.Switch :
			return 5;
		case BonusManager.enumBonusType.Shake :
			return 50;
		case BonusManager.enumBonusType.Finger :
			return 10;
		case  BonusManager.enumBonusType.Coins :
			return -(100);
		case BonusManager.enumBonusType.Lives :
			return 5;
		case BonusManager.enumBonusType.MoreMoves :
			return 25;
		case BonusManager.enumBonusType.MoreTime :
			return 5;
		case BonusManager.enumBonusType.boosterMove :
			return 50;
		case BonusManager.enumBonusType.boosterColor :
			return 50;
		case BonusManager.enumBonusType.boosterBomb :
			return 50;

		default:
			return 1000000000;
		}
	}

	public static string GetBonusStringName(BonusManager.enumBonusType type)
	{
		switch (type) {
		case BonusManager.enumBonusType.Freebombs:
			return "freebombs";
		case BonusManager.enumBonusType.Cut :
			return "cut";
		case BonusManager.enumBonusType.Switch :
			return "switch";
		case BonusManager.enumBonusType.Shake :
			return "shake";
		case BonusManager.enumBonusType.Finger :
			return "finger";
		case  BonusManager.enumBonusType.Coins :
			return "coins";
		case BonusManager.enumBonusType.Lives :
			return "lives";
		case BonusManager.enumBonusType.MoreMoves :
			return "move";
		case BonusManager.enumBonusType.MoreTime :
			return "time";
		case BonusManager.enumBonusType.boosterMove :
			return "boostermove";
		case BonusManager.enumBonusType.boosterColor :
			return "boostercolor";
		case BonusManager.enumBonusType.boosterBomb :
			return "boosterbomb";
		default:
			return string.Empty;
		}
	}

	public static BonusManager.enumBonusType GetBonusFromName(string type)
	{
		switch (type) {
		case "freebombs":
			return BonusManager.enumBonusType.Freebombs;
		case "cut":
			return BonusManager.enumBonusType.Cut;
		case "switch":
			return BonusManager.enumBonusType.Switch;
		case "shake":
			return BonusManager.enumBonusType.Shake;
		case "finger":
			return BonusManager.enumBonusType.Finger;
		case "coins" :
			return BonusManager.enumBonusType.Coins;
		case "lives" :
			return BonusManager.enumBonusType.Lives;
		case "move" :
			return BonusManager.enumBonusType.MoreMoves;
		case "time" :
			return BonusManager.enumBonusType.MoreTime;
		case "boostermove" :
			return BonusManager.enumBonusType.boosterMove;
		case "boostercolor" :
			return BonusManager.enumBonusType.boosterColor;
		case "boosterbomb" :
			return BonusManager.enumBonusType.boosterBomb;
		default:
			Debug.LogError("BAD ENUM NAME "+type);
			return BonusManager.enumBonusType.boosterBomb;
		}
	}

	public static int coinsLeft {
		get{ return GetItemBalance ("coins"); }
	}

	public static int livesLeft {
		get{ return GetItemBalance ("lives"); }
	}

	public static int GetBonusMaximum(BonusManager.enumBonusType type)
	{
		switch (type) {
		case BonusManager.enumBonusType.Lives:
			return 5;
		default:
			return 1000000000;
		}
	}

	void Awake() {
		if(Instance != null && Instance != this) {
			Destroy(this);
			Destroy(this.gameObject);
		} else {
		}
	}

	// Use this for initialization
	void Start () {

		if (started) {
			return;
		}

		started = true;

		bonus.Add(BonusManager.enumBonusType.Cut, 3);
		bonus.Add(BonusManager.enumBonusType.Freebombs, 3);
		bonus.Add(BonusManager.enumBonusType.Switch , 3);
		bonus.Add(BonusManager.enumBonusType.Shake , 3);
		bonus.Add(BonusManager.enumBonusType.Finger , 3);
		bonus.Add(BonusManager.enumBonusType.Coins , 100);
		bonus.Add(BonusManager.enumBonusType.MoreMoves, 1);
		bonus.Add(BonusManager.enumBonusType.MoreTime, 3);
		bonus.Add(BonusManager.enumBonusType.Lives , 5);
		bonus.Add(BonusManager.enumBonusType.boosterMove , 0);
		bonus.Add(BonusManager.enumBonusType.boosterColor , 0);
		bonus.Add(BonusManager.enumBonusType.boosterBomb , 0);

		loadBonus ();
		saveBonus ();

		if (VideoReward.Instance == null) {
			initUnityAds (false);
		}
		StartCoroutine (checkLives());
	}

	IEnumerator checkLives()
	{
		while(true)
		{
			LivesManager.checkLife();
			yield return new WaitForSeconds(1f);
		}

	}

	public void loadBonus()
	{
		// read and populate bonus
		string[] bonusString = null;
		if(bonusPref.val.Length == 0)
		{
			bonusString = SecurePrefsX.GetStringArray("bonus");
		}
		else
		{
			bonusString = (bonusPref.val.Split("\n".ToCharArray()));
		}

		for(int i = 0; i < bonusString.Length; i++)
		{
			string[] nameAndCount = bonusString[i].Split(";".ToCharArray());
			if(bonus.ContainsKey(GetBonusFromName(nameAndCount[0])))
			{
				bonus[GetBonusFromName(nameAndCount[0])] = int.Parse(nameAndCount[1]);
			}
			else
			{
				bonus.Add(GetBonusFromName(nameAndCount[0]), int.Parse(nameAndCount[1]));
			}	

			if(bonus[GetBonusFromName(nameAndCount[0])] < 0)
			{
				bonus[GetBonusFromName(nameAndCount[0])] = 0;
			}
		}
	}

	public void saveBonus()
	{
		// save bonus
		string[] bonusString = new string[bonus.Count];

		int curitem = 0;
		foreach (KeyValuePair<enumBonusType, int> entry in bonus)
		{
			bonusString[curitem] = GetBonusStringName(entry.Key) +";"+entry.Value;
			curitem++;
		}
		SecurePrefsX.SetStringArray("bonus", bonusString);


		bonusPref.val = string.Join("\n", bonusString);
		bonusVersion.val++;
	}

	public static int GetItemBalance(string item)
	{
		BonusManager.enumBonusType type = BonusManager.GetBonusFromName (item);
		if(Instance.bonus.ContainsKey(type))
		{
			return Instance.bonus[type];
		}
		else
		{
			return 0;
		}
	}

	public static void setItemValueByForce(string item, int count)
	{
		BonusManager.enumBonusType type = BonusManager.GetBonusFromName (item);
		if(Instance.bonus.ContainsKey(type))
		{
			Instance.bonus[type] = count;
			Instance.saveBonus();
		}
	}

	public static void TakeItem(string item, int amount = 1)
	{
		BonusManager.enumBonusType type = BonusManager.GetBonusFromName (item);
		Instance.bonus [type] = (Instance.bonus [type] - amount);
		ItemCounter.RefreshAll ();
		ShopItemForList.RefreshAll ();
		Instance.saveBonus ();
	}

	public static void GiveItem(string item, int amount)
	{
		BonusManager.enumBonusType type = BonusManager.GetBonusFromName (item);
		Instance.bonus [type] = (Instance.bonus [type] + amount);
		ItemCounter.RefreshAll ();
		ShopItemForList.RefreshAll ();
		Instance.saveBonus ();
	}


	/// <summary>
	/// Android_s the test mode.
	/// </summary>
	/// <value><c>true</c> if android_ test mode; otherwise, <c>false</c>.</value>
	public bool Android_TestMode {
		get{ 
			if (GameTypeManager.Instance.isLinkGame ()) {

				if (GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Normal) {
					return false;

				} else if (GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Valentine) {
					return false;

				} else if (GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Easter) {
					return false;
				}

			} else if (GameTypeManager.Instance.isMatchGame ()) {
				return false;
			} else if (GameTypeManager.Instance.IsSlide) {
				return false;
			} else if (GameTypeManager.Instance.IsSame) {
				return false;
			}
			return true;
		}

	}

	/// <summary>
	/// Ios the test mode.
	/// </summary>
	/// <value><c>true</c> if ios_ test mode; otherwise, <c>false</c>.</value>
	public bool iOS_TestMode {
		get{ 
			if (GameTypeManager.Instance.isLinkGame ()) {
				
				if (GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Normal) {
					return false;
					
				} else if (GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Valentine) {
					return false;
					
				} else if (GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Easter) {
					return false;
				}
				
			} else if (GameTypeManager.Instance.isMatchGame ()) {
				return false;
			} else if (GameTypeManager.Instance.IsSlide) {
				return false;
			} else if (GameTypeManager.Instance.IsSame) {
				return false;
			}
			return true;
		}
		
	}



	/// <summary>
	/// Inits the unity ads.
	/// </summary>
	/// <param name="test">If set to <c>true</c> test.</param>
	public void initUnityAds(bool test)
	{

		if (UnityEngine.Advertisements.Advertisement.isSupported) {

			#if UNITY_ANDROID
			if(Android_TestMode)
			{
				Debug.LogError ("UNITY ADS ANDROID EN MODE TEST !!!!!!!!!!!!!!");
			}
			#elif UNITY_IOS
			if(iOS_TestMode)
			{
				Debug.LogError ("UNITY ADS IOS EN MODE TEST !!!!!!!!!!!!!!");
			}
			#endif

			if( GameTypeManager.Instance.IsIceMatch == true )
			{
				#if UNITY_ANDROID
				UnityEngine.Advertisements.Advertisement.Initialize ("UNITY_ADS_GAME_ID_ICEMATCH_ANDROID", Android_TestMode);
				#elif UNITY_IPHONE
				UnityEngine.Advertisements.Advertisement.Initialize ("UNITY_ADS_GAME_ID_ICEMATCH_IOS", iOS_TestMode);
				#endif
			}
			else if (GameTypeManager.Instance.isMatchGame ()) {
				#if UNITY_ANDROID
				UnityEngine.Advertisements.Advertisement.Initialize ("UNITY_ADS_GAME_ID_MATCH_ANDROID", Android_TestMode);
				#elif UNITY_IPHONE
				UnityEngine.Advertisements.Advertisement.Initialize ("UNITY_ADS_GAME_ID_MATCH_IOS", iOS_TestMode);
				#endif
			} else if (GameTypeManager.Instance.isLinkGame ()) {
				
				if (GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Normal) {
					#if UNITY_ANDROID
					UnityEngine.Advertisements.Advertisement.Initialize ("UNITY_ADS_GAME_ID_LINK_ANDROID", Android_TestMode);
					#elif UNITY_IPHONE
					UnityEngine.Advertisements.Advertisement.Initialize ("UNITY_ADS_GAME_ID_LINK_IOS", iOS_TestMode);
					#endif
					
				} else if (GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Valentine) {
					#if UNITY_ANDROID
					UnityEngine.Advertisements.Advertisement.Initialize ("UNITY_ADS_GAME_ID_LINK_VALENTINE_ANDROID", Android_TestMode);
					#elif UNITY_IPHONE
					UnityEngine.Advertisements.Advertisement.Initialize ("UNITY_ADS_GAME_ID_LINK_VALENTINE_IOS", iOS_TestMode);
					#endif
					
				} else if (GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Easter) {
					#if UNITY_ANDROID
					UnityEngine.Advertisements.Advertisement.Initialize ("UNITY_ADS_GAME_ID_LINK_EASTER_ANDROID", Android_TestMode);
					#elif UNITY_IPHONE
					UnityEngine.Advertisements.Advertisement.Initialize ("UNITY_ADS_GAME_ID_LINK_EASTER_IOS", iOS_TestMode);
					#endif
				}
				
			} else if (GameTypeManager.Instance.IsSlide) {
				#if UNITY_ANDROID
				UnityEngine.Advertisements.Advertisement.Initialize ("UNITY_ADS_GAME_ID_SLIDE_ANDROID", Android_TestMode);
				#elif UNITY_IPHONE
				UnityEngine.Advertisements.Advertisement.Initialize ("UNITY_ADS_GAME_ID_SLIDE_IOS", iOS_TestMode);
				#endif
			} else if (GameTypeManager.Instance.IsSame) {
				#if UNITY_ANDROID
				UnityEngine.Advertisements.Advertisement.Initialize ("UNITY_ADS_GAME_ID_SAME_ANDROID", Android_TestMode);
				#elif UNITY_IPHONE
				UnityEngine.Advertisements.Advertisement.Initialize ("UNITY_ADS_GAME_ID_SAME_IOS", iOS_TestMode);
				#endif
			} 
			else {
				Debug.Log ("Le type de jeu indiqué n'est pas encore géré !!!!!");
				#if UNITY_ANDROID
				UnityEngine.Advertisements.Advertisement.Initialize ("UNITY_ADS_GAME_ID_LINK_ANDROID", Android_TestMode);
				#elif UNITY_IPHONE
				UnityEngine.Advertisements.Advertisement.Initialize ("UNITY_ADS_GAME_ID_LINK_IOS", iOS_TestMode);
				#endif
			}

		}
	}
		
	/// <summary>
	/// Determines whether this instance is unity ads ready.
	/// </summary>
	/// <returns><c>true</c> if this instance is unity ads ready; otherwise, <c>false</c>.</returns>
	public bool isUnityAdsReady()
	{
		Debug.Log ("UnityAds Ready ? " + UnityEngine.Advertisements.Advertisement.IsReady(videozone) +" | " + UnityEngine.Advertisements.Advertisement.IsReady() + " -- " +UnityEngine.Advertisements.Advertisement.isSupported + " - "+UnityEngine.Advertisements.Advertisement.isInitialized);

		if (VideoReward.Instance != null)
		{
			return VideoReward.Instance.IsReady();
		}
		else
		{
			return UnityEngine.Advertisements.Advertisement.IsReady(videozone);
		}
	}

	
	public string videozone = "rewardedVideoZone";
	

	public override int length() {
		return bonusPref.val.Length + 4;
		
	}
	
	public override void fill(byte[] data, int start) {
		byte[] header = System.BitConverter.GetBytes(bonusVersion.val);
		foreach (byte elt in header)
			data[start++] = elt;
		foreach (char cha in bonusPref.val.ToCharArray())
			data[start++] = (byte) cha;
	}
	
	public override void sync(byte[] data, int start, int size, DataVersion exVersion)
	{
		int version = System.BitConverter.ToInt32(data, start);
		if(version > bonusVersion.val)
		{
			bonusVersion.val = version;
			char[] chars = new char[size-4];
			for(int i = 0; i < chars.Length; i++)
			{
				chars[i] = (char) data[i + start + 4];
			}
			bonusPref.val = new string(chars);
			loadBonus();
		}
	}

	public override void register_onchange(System.Action onchange) {
		bonusPref.addOnChange(onchange);
	}
}
