/*
 * Keeps one persistent instance that tells the rest of the game which project and skin are
 * running. Its bool members sort the projects into families such as match, link, slide and same
 * game, and they flag the Easter 2016 skin.
 */
using UnityEngine;

public class GameTypeManager : MonoBehaviour
{
	public enum GameSkinType
	{
		Normal,
		Blob,
		Fruits,
		Chip,
		Valentine,
		Easter,
		StPatrick,
		BlobPartyEaster2016
	}

	static GameTypeManager instance;

	public static GameTypeManager Instance
	{
		get
		{
			if (instance == null)
			{
				// Falls back to a scene search, so a caller that runs before Awake still finds the
				// object.
				instance = FindObjectOfType<GameTypeManager>();
			}
			return instance;
		}
	}

	public BadAssBot.enumProjects project = BadAssBot.enumProjects.BlobParty;

	public GameSkinType _skintype = GameSkinType.Normal;

	void Awake()
	{
		// A second copy, for example from a scene that holds another one, destroys itself so the
		// first instance stays.
		if (instance != null && instance != this)
		{
			Destroy(this);
			Destroy(gameObject);
			return;
		}
		instance = this;
		if (Application.isPlaying)
		{
			DontDestroyOnLoad(gameObject);
		}
	}

	public bool isMatchGame()
	{
		return project == BadAssBot.enumProjects.BlobParty
			|| project == BadAssBot.enumProjects.FruitParty
			|| project == BadAssBot.enumProjects.BlobPartyEaster2016;
	}

	public bool isLinkGame()
	{
		return project == BadAssBot.enumProjects.FruityConnect
			|| project == BadAssBot.enumProjects.ValentineConnect
			|| project == BadAssBot.enumProjects.EasterConnect;
	}

	public bool IsSlide
	{
		get
		{
			return project == BadAssBot.enumProjects.SlideSaintPatrick || project == BadAssBot.enumProjects.Slide3;
		}
	}

	public bool IsSame
	{
		get { return project == BadAssBot.enumProjects.SameGame; }
	}

	// No project of enumProjects is the ice match game.
	public bool IsIceMatch
	{
		get { return false; }
	}

	public bool IsBlobPartyEaster2016
	{
		get { return _skintype == GameSkinType.BlobPartyEaster2016; }
	}
}
