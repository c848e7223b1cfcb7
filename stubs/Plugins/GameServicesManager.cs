// Stand-in for the game-services sign-in plugin: logs that its popup was asked for; no sign-in.
using UnityEngine;

public class GameServicesManager : MonoBehaviour
{
	static GameServicesManager instance;

	// Lazily made (persistent) when no scene holds one: callers use it without checking.
	public static GameServicesManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<GameServicesManager>();
				if (instance == null)
				{
					GameObject go = new GameObject("GameServicesManager");
					DontDestroyOnLoad(go);
					instance = go.AddComponent<GameServicesManager>();
				}
			}
			return instance;
		}
	}

	void Awake()
	{
		if (instance == null)
			instance = this;
	}

	public void ShowGameservicePopup()
	{
		Debug.Log("[GameServices] sign-in popup asked");
	}
}
