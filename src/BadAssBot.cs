/*
 * Singleton that keeps the bot settings (active flag, version and current project) across scene
 * loads in play mode; Start resets the time scale and switches the bot off.
 */
using UnityEngine;

public class BadAssBot : MonoBehaviour
{
    public static BadAssBot ins;
    
    public bool isBotActive = false;
    
    public enum enumBotVersion
    {
        Nix,
        Zenmelia
    }
    public enumBotVersion botVersion = enumBotVersion.Nix;

    public enum enumProjects
    {
        BlobParty,
        FruityConnect,
        SlideSaintPatrick,
        ValentineConnect,
        EasterConnect,
        FruitParty,
        Slide3,
        BlobPartyEaster2016,
        SameGame
    }
    public enumProjects currentBotProject = enumProjects.BlobParty;


    void Awake()
	{

		//Check if instance already exists
		if (ins != null && ins != this)
		{
			// A second copy removes itself and its GameObject, so ins keeps pointing at the first
			// instance.
			Destroy(this);
            Destroy(gameObject);
            return;
		}

		ins = this;
		// Guarded by isPlaying, so in edit mode the object is not marked to survive scene loads.
		if (Application.isPlaying) DontDestroyOnLoad(this);

	}
    
	void Start()
	{
        // Runs after Awake, so it overrides whatever isBotActive value the inspector set and
        // restores normal game speed.
        Time.timeScale = 1;
        isBotActive = false;
    }

    public int GetMoveUsed()
    {
        return 0;
    }

    public void SetMoveUsed()
    {
        
    }
    
    
    public void YouWon()
    {
        
    }

    public void YouLost()
    {
        
    }

    

}
