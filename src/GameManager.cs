/*
 * Runs one play session of a level as a scene singleton: it loads a level by index into the field
 * and session, shows the goal or tutorial popup, handles pause, retry, next, home and shop
 * buttons, records wins, and spawns pooled effects such as trails that fly from cleared pieces to
 * the target bars. Most buttons share Prefs.Instance.lastClick as a 0.35 s debounce, retry uses a
 * 3 s gate on the same timestamp, and next level uses its own 5 s timestamp. A level load runs in
 * a fixed order: bottom bar tint, background, score reset, life taken, unpause, index stored,
 * profile picked, field built, session started, field shown. A screenshot mode walks the levels by
 * having a coroutine restart itself after each capture.
 */
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using TouchScript.Gestures;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Parent for the pooled trail objects and for the temporary target object made by
	/// PartyBurstBomb, so both live in UI space.
	/// </summary>
	public GameObject uiRootGame;
	/// <summary>
	/// Pooled hit effect spawned by Plop and returned to its pool after 2 seconds.
	/// </summary>
	public GameObject plopFX;
	/// <summary>
	/// Instantiated by ShuffleShow. It is removed by ShuffleHide or, failing that, after 10
	/// seconds.
	/// </summary>
	public GameObject shuffleFX;
	public GameObject shuffleEndFX;
	/// <summary>
	/// Pooled trail prefab. KilledBlob reads a MoveTrail and a Renderer from each instance, so the
	/// prefab must carry both.
	/// </summary>
	public GameObject trailNix;

	/// <summary>
	/// Zero-based index, -1 until loadLevel runs. Analytics report index + 1 padded to five digits,
	/// so index 4 is tracked as "00005".
	/// </summary>
	public int currentLevelIdx = -1;
	public LevelProfile currentLevel;

	public int timeToAddIfPause;

	/// <summary>
	/// Set false by PauseGame and true by UnPauseGame and loadLevel. While false, KilledBlob spawns
	/// no trails and PauseGame refuses to pause.
	/// </summary>
	public bool canMoveChip = true;
	bool gamePaused;

	/// <summary>
	/// For each target bar, a null bar makes KilledBlob return early for its chip types, and an
	/// inactive bar suppresses the trail.
	/// </summary>
	public ColorTargetBar colorTargetBarMain;
	public GameObject sugarTargetBarMain;
	public GameObject blockTargetBarMain;
    public GameObject stoneTargetBarMain;
    public GameObject jellyTargetBarMain;
    public GameObject branchTargetBarMain;
    
	/// <summary>
	/// Source transform for the lightning drawn by PartyBurstBomb.
	/// </summary>
	public GameObject topBarMoveCounterText;
	public GameObject topBarTimerCounterText;
   
    public Texture2D spriteLaserBurstBombs;  //for moving bomb lightning graphic

    public GameObject prefabScalerForJelly;  //for scaleing stuff so that we can apply the jelly on top of them - hopefull this will be enough

    public GameObject snowGameObject;
    public GameObject rainGameObject;

    public GameObject BombDropPrefab;

    /// <summary>
    /// Tinted 0.5 grey on the first level of match games and white otherwise. OnApplicationPause
    /// reads the first entry's colour to decide whether auto-pause is allowed.
    /// </summary>
    public List<Image> BottomBarButtonImagesToGray;

    public Text WinPopupCoinText;

    public Sprite JellyTrailTexture;

    /// <summary>
    /// Set true by MoreLife just before the buy-lives popup opens.
    /// </summary>
    [HideInInspector]
    public bool DoNotDisplayHeartHideAtNextDisplay;

    /// <summary>
    /// Filled with camera textures by CaptureCurrentLevelForShare.
    /// </summary>
    [HideInInspector]
    public Texture2D[] lastScreenShot;

    public Camera cameraShareUI;
    public Canvas shareUI;

    /// <summary>
    /// Counts retries of the current level, except retries made from the pause page. loadNextLevel
    /// resets it to 0.
    /// </summary>
    public int RetryCount = 0;

    /// <summary>
    /// Pairs an achievement id with a score threshold. LevelWon in Slide games submits every entry
    /// whose threshold the final score reaches.
    /// </summary>
    [Serializable]
    public class ScoreAchievment
    {
        [achievment]
        public string achievent;
        public int score;
    }
    public List<ScoreAchievment> achievments;

    /// <summary>
    /// Set by the first Awake. Any later GameManager destroys itself and its GameObject, so this
    /// keeps pointing at the first one.
    /// </summary>
    private static GameManager instance;
    public static GameManager Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Neither flag is assigned in this class. ScreenCaptureAllLevels returns the second one and
    /// decides which mode Start runs.
    /// </summary>
    bool _ScreenCaptureReplace = false;
    bool _ScreenCaptureAllLevels = false;
    /// <summary>
    /// Static, so it outlives the scene. Awake resets it, and delayEndSound clears it while a share
    /// is pending, blocking repeat shares.
    /// </summary>
    public static bool canClickShare = true;
    
    public static bool haveUseExtaMove = false;

    [HideInInspector]
    public Image UIGameBottomBarBack;

    /// <summary>
    /// Prepended to every analytics path this class tracks, for example
    /// "Easter2016/StartLevel/00003" in the Easter game and "StartLevel/00003" otherwise.
    /// </summary>
    public string PrefixAnalytics
    {
        get
        {
            return  GameTypeManager.Instance.IsBlobPartyEaster2016 ? "Easter2016/" : string.Empty;
        }
    }

    void Awake()
    {
       // Both the component and its GameObject are destroyed. The early return keeps the existing
       // instance and skips the canClickShare reset.
       if (instance != null && instance != this)
        {
            Destroy(this);
            Destroy(gameObject);
            return;
        }
        
        instance = this;
        // Reset here because the static flag could still be false if a scene was left during a
        // pending share.
        canClickShare = true;
    }

    public bool ScreenCaptureAllLevels
    {
        get
        {
            return _ScreenCaptureAllLevels;
        }
    }

	// Use this for initialization
	void Start()
    {        
        // Start has two paths: screenshot mode walks the levels, and normal play resumes the level
        // chosen before the scene loaded.
        Cloud.I.enabled = false;

    
        // Screenshot mode loads level 0 and starts the capture chain. It sets timeScale to 100,
        // which speeds up the scaled WaitForSeconds delays, so a 1 s wait takes about 10 ms of
        // real time.
        if (ScreenCaptureAllLevels)
        {
            Debug.LogError("MODE SCREENSHOT ACTIVé !!!");
            loadLevel(0);
            StartCoroutine(CaptureAndNextLevel());

            Time.timeScale = 100.0f;
        }
        else
        {
            // The share camera and canvas stay hidden outside CaptureCurrentLevelForShare.
            if (cameraShareUI != null)
            {
                cameraShareUI.gameObject.SetActive(false);
                shareUI.gameObject.SetActive(false);
            }
            // The banner ad is requested only when ads have not been removed.
            if (GlobalManager.Instance.RemoveAds)
            {
                Debug.LogError("UI SANS PUB !!!");
            }
            else
            {              
                PluginScript.Instance.showPub(0, 0, 0);
            }

            // A negative GlobalManager index means no level was chosen, so play starts at level 0
            // and that index is stored back. The goal popup follows the load.
            if (GlobalManager.Instance.currentLevelIdx > -1)
            {
                loadLevel(GlobalManager.Instance.currentLevelIdx);
            }
            else
            {
                GlobalManager.Instance.currentLevelIdx=0;
                loadLevel(GlobalManager.Instance.currentLevelIdx);
            }
             displayGoal();
        }
    }

    /// <summary>
    /// Turns on the share camera and canvas, waits a second so they render, grabs the camera
    /// textures into lastScreenShot, waits again and hides them.
    /// </summary>
    IEnumerator CaptureCurrentLevelForShare()
    {
        cameraShareUI.gameObject.SetActive(true);
        shareUI.gameObject.SetActive(true);
        yield return new WaitForSeconds(1.0f);
        lastScreenShot = HiResScreenShots.Instance.getCameraTextures();
        yield return new WaitForSeconds(1.0f);
        cameraShareUI.gameObject.SetActive(false);
        shareUI.gameObject.SetActive(false);
    }

    /// <summary>
    /// Handles one level per run and then starts a new run for the next index. The file name is
    /// built from index + 1 through Common.int2String0000.
    /// </summary>
    IEnumerator CaptureAndNextLevel()
    {
        UIServerNix.main.ShowPage("GameUI");

        // Unless replace mode is on, a level whose screenshot file already exists is skipped: the
        // index advances and the chain restarts without capturing.
        if (!_ScreenCaptureReplace && HiResScreenShots.Instance.ScreenshotExists(@"\\192.168.99.10\GameAssets\MatchLevelsScreens\" + BadAssBot.ins.currentBotProject + @"\", "level" + Common.int2String0000(currentLevelIdx + 1) + ".jpg"))
        {
            currentLevelIdx++;
            loadLevel(currentLevelIdx);
            StartCoroutine(CaptureAndNextLevel());
            yield break;
        }


        // Polls SessionAssistant.main.CanIWait once per (scaled) second and captures only after it
        // returns true.
        while (!SessionAssistant.main.CanIWait())
        {
            Debug.Log("Wait for capture");

            yield return new WaitForSeconds(1.0f);
            yield return new WaitForEndOfFrame();
        }


        // The same wait runs a second time, so CanIWait must hold again on a later check before
        // the capture goes ahead.
        while (!SessionAssistant.main.CanIWait())
        {
            Debug.Log("Wait for capture2");

            yield return new WaitForSeconds(1.0f);
            yield return new WaitForEndOfFrame();
        }


        // A short delay plus the end of the frame lets the final state render before
        // HiResScreenShots grabs it.
        yield return new WaitForSeconds(0.1f);
        yield return new WaitForEndOfFrame();


        HiResScreenShots.Instance.CaptureNow(true, @"\\192.168.99.10\GameAssets\MatchLevelsScreens\" + BadAssBot.ins.currentBotProject + @"\", "level" + Common.int2String0000(currentLevelIdx + 1) + ".jpg");
        yield return new WaitForEndOfFrame();
        // After the capture the index advances and the next level loads before the coroutine
        // restarts for it.
        currentLevelIdx++;
        loadLevel(currentLevelIdx);
        StartCoroutine(CaptureAndNextLevel());
    }

    /// <summary>
    /// Link games show the booster goal popup. All other games show the goal popup or, on the first
    /// level, the tutorial. Both paths wait 0.5 s and pause first.
    /// </summary>
    public void displayGoal()
    {
        if (GameTypeManager.Instance.isLinkGame())
        {
            StartCoroutine(showGoalBooster());
            return;
        }

        StartCoroutine(showGoal());
    }

    /// <summary>
    /// Ignored if less than 0.35 s has passed since the last recorded click. For example, clicks at
    /// 10.0 s and 10.2 s open the goal page once. The goal page returns to Pause.
    /// </summary>
    public void displayGoalFromPause()
    {
        if (Time.time - Prefs.Instance.lastClick >= 0.35f)
        {
            Prefs.Instance.lastClick = Time.time;

            AudioAssistant.Shot("nextPage");

            UIServerNix.main.ShowPage("Goal", "Pause");
        }
    }

    /// <summary>
    /// Uses the same 0.35 s debounce as the other pause-page buttons and opens the tutorial with
    /// Pause as the return page.
    /// </summary>
    public void displayTutorialFromPause()
    {
        if (Time.time - Prefs.Instance.lastClick >= 0.35f)
        {
            Prefs.Instance.lastClick = Time.time;

            AudioAssistant.Shot("nextPage");

            UIServerNix.main.ShowPage("Tutorial", "Pause");
        }
    }

    /// <summary>
    /// Waits 0.5 s before pausing. Level index 0 opens the tutorial first, with Goal as its return
    /// page. Other levels open Goal, returning to the default page.
    /// </summary>
    protected IEnumerator showGoal()
    {
        yield return new WaitForSeconds(0.5f);

        GlobalManager.Instance.SetPause(true);

        if (GlobalManager.Instance.currentLevelIdx == 0)
        {
            UIServerNix.main.ShowPage("Tutorial", "Goal");
        }
        else
        {
            UIServerNix.main.ShowPage("Goal", UIServerNix.main.defaultPage);
        }
    }

    /// <summary>
    /// Link-game variant of showGoal that opens the booster goal popup after the same 0.5 s wait
    /// and pause.
    /// </summary>
    private IEnumerator showGoalBooster()
    {
        yield return new WaitForSeconds(0.5f);

        GlobalManager.Instance.SetPause(true);

        UIServerNix.main.ShowPage("GoalPopupBooster", UIServerNix.main.defaultPage);

    }

    // Update is called once per frame
    void  Update()
    {
        // Logs canMoveChip to the debug panel on every frame.
        DebugPanel.Log("canMoveChip", "Session", canMoveChip);

    }

    public void Explosion(Vector3 pos)
    {
    }

    public void Plop(Vector3 pos)
    {
        // No effects are spawned while the bot is playing.
        if (BadAssBot.ins.isBotActive)
        {
            return;
        }

		// Takes an instance from the pool at pos, using the prefab's own rotation, and moves it
		// under the pool root. It is handed back to the same pool after 2 s.
		FastPool fastPool = FastPoolManager.GetPool(plopFX);
		
		GameObject plopFXObj = fastPool.FastInstantiate(pos, plopFX.transform.localRotation);
		Common.ParentToPoolRoot(plopFXObj);

        
        StartCoroutine(FastDestroySpawnObject(fastPool, plopFXObj, 2.0f));
    }


    public void PlopFromBomb(Vector3 pos)
    {
        if (BadAssBot.ins.isBotActive)
            return;

		
		// Looks the prefab up by name twice, once for the pool and once for the rotation, so both
		// must resolve to the same prefab. This effect lives 3 s.
		FastPool fastPool = FastPoolManager.GetPool(ContentAssistant.main.GetPrefab("M_2D_DarkHit_01 (S=1.00)"));
		
		GameObject plopFXObj = fastPool.FastInstantiate(pos, ContentAssistant.main.GetPrefab("M_2D_DarkHit_01 (S=1.00)").transform.localRotation);
		Common.ParentToPoolRoot(plopFXObj);


        StartCoroutine(FastDestroySpawnObject(fastPool, plopFXObj, 3.0f));
    }


    /// <summary>
    /// Returns the object to the pool it was taken from once the delay has passed.
    /// </summary>
    private IEnumerator FastDestroySpawnObject(FastPool fastPool, GameObject go, float delay)
    {
        yield return new WaitForSeconds(delay);
		fastPool.FastDestroy(go);

    }


    /// <summary>
    /// Holds the latest shuffle effect so ShuffleHide can remove it before its 10 s timed destroy.
    /// </summary>
    GameObject shuffleFxObj;
    public void ShuffleShow()
    {
		
		// Link games also play a sound. Every game gets the effect and a shake of all cameras.
		if(GameTypeManager.Instance.isLinkGame())
		{
			AudioAssistant.Shot("BombCrush");
		}
		
		
			shuffleFxObj = Instantiate(shuffleFX);
			Destroy(shuffleFxObj, 10.0f);
			Thinksquirrel.Utilities.CameraShake.ShakeAll();
    }

    public void ShuffleHide()
    {
		// A destroyed object compares equal to null in Unity, so this is skipped if the 10 s
		// timeout already removed the effect. DestroyImmediate removes it within the same frame,
		// before the end effect appears.
		if(shuffleFxObj!=null)
		{
        	DestroyImmediate(shuffleFxObj);
		}
			Instantiate(shuffleEndFX);
    }

    public void goBackToPreviousPageIfAvailable()
    {
        Common.goBackToPreviousPageIfAvailable();
        
    }

    /// <summary>
    /// Separate timestamp for the 5 s gate in loadNextLevel, independent of the shared
    /// Prefs.Instance.lastClick.
    /// </summary>
    private float nextLevelLastClick;

	
	/// <summary>
	/// Maps the destination from the field camera's screen space into the UI camera's world space.
	/// It places a temporary object there (destroyed after 0.2 s) and draws lightning from the move
	/// counter to it.
	/// </summary>
	public void PartyBurstBomb(Transform destTransform)
	{
		Camera cameraUI = GameObject.Find("UICamera").GetComponent<Camera>();
		Vector3 screenPos = FieldCamera.main.GetComponent<Camera>().WorldToScreenPoint(destTransform.position);
		
		GameObject fakeTouch = new GameObject();
		fakeTouch.transform.SetParent(uiRootGame.transform);
		fakeTouch.transform.position = cameraUI.ScreenToWorldPoint(screenPos);
		
		Destroy(fakeTouch, 0.2f);
		
		Lightning.CreateLightningBurstBomb(1, topBarMoveCounterText.transform, fakeTouch.transform, Color.cyan, 0.3f, 100.0f);
		
		
		
	}

    /// <summary>
    /// Sends a trail from a cleared piece to its target bar while the session is playing. Each case
    /// checks its bar, canMoveChip, what is left of the target and that the bot is off. It then
    /// takes a pooled trail, places it at the piece's on-screen position in UI space and textures
    /// it with the piece's sprite region.
    /// </summary>
    public void KilledBlob(Sprite sprite, Vector3 startPos, int id, string chipType)
    {
        if (!SessionAssistant.main.isPlaying)
            return;

        switch (chipType)
        {
            case "SimpleChip":
            case "SimpleBomb":
            case "ColorBomb":
            case "CrossBomb":
                // A missing colour bar returns here, before the stone branch below is considered.
                if(colorTargetBarMain == null){
                    return;
                }else if (colorTargetBarMain.gameObject.activeSelf && canMoveChip && id != -1)
                {
                    // id indexes both the per-colour target counts and the bar items, so it must
                    // be within range. Pieces of a colour whose target is already met get no
                    // trail.
                    if (SessionAssistant.main.countOfEachTargetCount[id] > 0 && !BadAssBot.ins.isBotActive)
                    {
						
						FastPool fastPool = FastPoolManager.GetPool(trailNix);
						
                        GameObject go = fastPool.FastInstantiate(uiRootGame.transform);
						Common.ParentToPoolRoot(go);
                        
						go.GetComponent<MoveTrail>().fastPool=fastPool;
						
                        // The piece's world position goes through the field camera to screen
                        // pixels, and the same pixel point goes back through UICamera to a
                        // position among the UI objects.
                        Vector3 screenPos = FieldCamera.main.GetComponent<Camera>().WorldToScreenPoint(startPos);
                        Camera cameraUI = GameObject.Find("UICamera").GetComponent<Camera>();

                        go.transform.position = cameraUI.ScreenToWorldPoint(screenPos);
                        go.GetComponent<MoveTrail>().target = colorTargetBarMain.items[id].transform;
                        go.GetComponent<Renderer>().material.mainTexture = sprite.texture;
                        // Restricts the material to the sprite's part of its atlas. For example, a
                        // 64x64 rect at (128,0) in a 256x256 texture gives scale (0.25, 0.25) and
                        // offset (0.5, 0).
                        go.GetComponent<Renderer>().material.mainTextureScale = new Vector2(sprite.textureRect.width / sprite.texture.width, sprite.textureRect.height / sprite.texture.height);
                        go.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(sprite.textureRect.x / sprite.texture.width, sprite.textureRect.y / sprite.texture.height);
                    }
                }
                else if(stoneTargetBarMain != null 
                    && stoneTargetBarMain.gameObject.activeSelf 
                    && canMoveChip
                    && id == -1 
                    && UnityEngine.GameObject.FindObjectsOfType<StoneChip>().Length>0
                    &&       LevelProfile.main.target == FieldTarget.Stone
                    && !BadAssBot.ins.isBotActive
                    )
                {
					// Reached for id -1 on stone levels while any StoneChip remains in the scene.
					// The trail flies to the stone bar as a whole, not to an item.
					FastPool fastPool = FastPoolManager.GetPool(trailNix);
						
                
                    GameObject go = fastPool.FastInstantiate(uiRootGame.transform);
					Common.ParentToPoolRoot(go);
					
					 go.GetComponent<MoveTrail>().fastPool=fastPool;
					

                    Vector3 screenPos = FieldCamera.main.GetComponent<Camera>().WorldToScreenPoint(startPos);
                    Camera cameraUI = GameObject.Find("UICamera").GetComponent<Camera>();

                    go.transform.position = cameraUI.ScreenToWorldPoint(screenPos);
                    go.GetComponent<MoveTrail>().target = stoneTargetBarMain.transform;
                    go.GetComponent<Renderer>().material.mainTexture = sprite.texture;
                    go.GetComponent<Renderer>().material.mainTextureScale = new Vector2(sprite.textureRect.width / sprite.texture.width, sprite.textureRect.height / sprite.texture.height);
                    go.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(sprite.textureRect.x / sprite.texture.width, sprite.textureRect.y / sprite.texture.height);
                }
                break;
            case "SugarChip":
                if(sugarTargetBarMain == null){
                    return;
                }else if (sugarTargetBarMain.gameObject.activeSelf && canMoveChip && SessionAssistant.main.targetSugarDropsCount > 0
                    && !BadAssBot.ins.isBotActive
                    )
                {
					// Sugar trails fly only while sugar drops are still targeted.
					FastPool fastPool = FastPoolManager.GetPool(trailNix);
						
                
                    GameObject go = fastPool.FastInstantiate(uiRootGame.transform);

					Common.ParentToPoolRoot(go);
					go.GetComponent<MoveTrail>().fastPool=fastPool;
					
                    Vector3 screenPos = FieldCamera.main.GetComponent<Camera>().WorldToScreenPoint(startPos);
                    Camera cameraUI = GameObject.Find("UICamera").GetComponent<Camera>();

                    go.transform.position = cameraUI.ScreenToWorldPoint(screenPos);
                    go.GetComponent<MoveTrail>().target = sugarTargetBarMain.transform;
                    go.GetComponent<Renderer>().material.mainTexture = sprite.texture;
                    go.GetComponent<Renderer>().material.mainTextureScale = new Vector2(sprite.textureRect.width / sprite.texture.width, sprite.textureRect.height / sprite.texture.height);
                    go.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(sprite.textureRect.x / sprite.texture.width, sprite.textureRect.y / sprite.texture.height);
                }
                break;
            case "Block":
                 if(blockTargetBarMain == null){
                    return;
                }else if (blockTargetBarMain.gameObject.activeSelf 
                    && canMoveChip 
                    && SessionAssistant.main.blocksLeft > 0 
                    && LevelProfile.main.target == FieldTarget.Block
                    && !BadAssBot.ins.isBotActive)
                {
					// Block trails require a Block-target level with blocks still left.
					FastPool fastPool = FastPoolManager.GetPool(trailNix);
						
                

                    GameObject go = fastPool.FastInstantiate(uiRootGame.transform);

					Common.ParentToPoolRoot(go);
					
					 go.GetComponent<MoveTrail>().fastPool=fastPool;
				
   
                    Vector3 screenPos = FieldCamera.main.GetComponent<Camera>().WorldToScreenPoint(startPos);
                    Camera cameraUI = GameObject.Find("UICamera").GetComponent<Camera>();

                    go.transform.position = cameraUI.ScreenToWorldPoint(screenPos);
                    go.GetComponent<MoveTrail>().target = blockTargetBarMain.transform;
                    go.GetComponent<Renderer>().material.mainTexture = sprite.texture;
                    go.GetComponent<Renderer>().material.mainTextureScale = new Vector2(sprite.textureRect.width / sprite.texture.width, sprite.textureRect.height / sprite.texture.height);
                    go.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(sprite.textureRect.x / sprite.texture.width, sprite.textureRect.y / sprite.texture.height);
                }
                break;

            case "Jelly":
                if(jellyTargetBarMain == null){
                    return;
                }else if (jellyTargetBarMain.gameObject.activeSelf 
                    && canMoveChip 
                    && UnityEngine.GameObject.FindObjectsOfType<Jelly>().Length>0
                    && LevelProfile.main.target == FieldTarget.Jelly
                    && !BadAssBot.ins.isBotActive)
                {
					// Jelly trails require a Jelly-target level with any Jelly object still in the
					// scene.
					FastPool fastPool = FastPoolManager.GetPool(trailNix);
						
                
                

                    GameObject go = fastPool.FastInstantiate(uiRootGame.transform);

					Common.ParentToPoolRoot(go);
					
					 go.GetComponent<MoveTrail>().fastPool=fastPool;
		
                    
                    Vector3 screenPos = FieldCamera.main.GetComponent<Camera>().WorldToScreenPoint(startPos);
                    Camera cameraUI = GameObject.Find("UICamera").GetComponent<Camera>();

                    go.transform.position = cameraUI.ScreenToWorldPoint(screenPos);
                    go.GetComponent<MoveTrail>().target = jellyTargetBarMain.transform;
                    
                    // Link games without the Easter skin use JellyTrailTexture instead of the
                    // piece sprite. Scale and offset are still computed from the sprite argument.
                    if (GameTypeManager.Instance.isLinkGame()
                        && GameTypeManager.Instance._skintype != GameTypeManager.GameSkinType.Easter)
                    {
                        go.GetComponent<Renderer>().material.mainTexture = JellyTrailTexture.texture;
                    }
                    else
                    {
                        go.GetComponent<Renderer>().material.mainTexture = sprite.texture;
                    }

                    go.GetComponent<Renderer>().material.mainTextureScale = new Vector2(sprite.textureRect.width / sprite.texture.width, sprite.textureRect.height / sprite.texture.height);
                    go.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(sprite.textureRect.x / sprite.texture.width, sprite.textureRect.y / sprite.texture.height);


                }
                break;
             
             case "Branch":
                if(branchTargetBarMain == null){
                    return;
                }else if (branchTargetBarMain != null && branchTargetBarMain.gameObject.activeSelf 
                    && canMoveChip 
                    && SessionAssistant.main.branchesLeft > 0 
                    && LevelProfile.main.target == FieldTarget.Branch
                    && !BadAssBot.ins.isBotActive)
                {
					
                    // Branch trails require a Branch-target level with branches still left.
                    FastPool fastPool = FastPoolManager.GetPool(trailNix);

                    GameObject go = fastPool.FastInstantiate(uiRootGame.transform);

					Common.ParentToPoolRoot(go);
					
					 go.GetComponent<MoveTrail>().fastPool=fastPool;
		
                    
                    Vector3 screenPos = FieldCamera.main.GetComponent<Camera>().WorldToScreenPoint(startPos);
                    Camera cameraUI = GameObject.Find("UICamera").GetComponent<Camera>();

                    go.transform.position = cameraUI.ScreenToWorldPoint(screenPos);
                    go.GetComponent<MoveTrail>().target = branchTargetBarMain.transform;
                    go.GetComponent<Renderer>().material.mainTexture = sprite.texture;
                    go.GetComponent<Renderer>().material.mainTextureScale = new Vector2(sprite.textureRect.width / sprite.texture.width, sprite.textureRect.height / sprite.texture.height);
                    go.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(sprite.textureRect.x / sprite.texture.width, sprite.textureRect.y / sprite.texture.height);
                }
                break;
            // Any other chip type gets no trail.
            default:
                break;
        }
    }


    public void shareTexture()
    {
        // Shares pass the 0.35 s debounce and canClickShare. goShare runs only after the click
        // sound has finished.
        if (Time.time - Prefs.Instance.lastClick >= 0.35f)
        {

            Prefs.Instance.lastClick = Time.time;

            if (canClickShare)
            {

                AudioAssistant.Shot("nextPage");
                StartCoroutine(delayEndSound(AudioAssistant.main.nextPage[0], goShare));
            }
        }
    }

    private void goShare()
    {
        // Fills the translated template: "%1s" becomes the app name and "%2s" becomes the share
        // link value. The share counter is incremented and the share is tracked.
        string shareText = TextManager.translate["res_share"].Replace("%1s", TextManager.translate["app_name"]).Replace("%2s", PluginScript.Instance.googlshare);
        PluginScript.Instance.share(shareText, TextManager.translate["app_name"], TextManager.translate["app_name"],PluginScript.Instance.minipage);
        Prefs.Instance.share.val++;
        PluginScript.Instance.track(PrefixAnalytics + "YouWin/Share");
    }

    /// <summary>
    /// Blocks further shares for the length of the clip, then runs onFinish. With sound muted the
    /// delay is 0, so the callback runs on the next frame. A 0.6 s clip shares 0.6 s after the
    /// click.
    /// </summary>
    public IEnumerator delayEndSound(AudioClip clip, System.Action onFinish)
    {
        canClickShare = false;

        float delay = clip.length;
        if (AudioAssistant.main.muteSound)
        {
            delay = 0;
        }

        yield return new WaitForSeconds(delay);
        onFinish();
        canClickShare = true;
    }

    public void reloadLevel()
    {
        // Calls the two-parameter version with forced and fromPause both false.
        reloadLevel(false);
    }

    public void reloadLevel(bool forced=false,bool fromPause=false)
    {
        
        
        // Retry uses a 3 s gate on the shared click time unless forced. A last click at 10.0 s
        // blocks a retry at 12.5 s and allows one at 13.0 s.
        if(Time.time - Prefs.Instance.lastClick >= 3.0f || forced){
            

            // The tracked event path depends on which page the retry came from. Other pages are
            // not tracked.
            if(UIServerNix.main._currentPage == "YouWin"){
                PluginScript.Instance.track(PrefixAnalytics + "GoodJob/Retry/" + (GameManager.Instance.currentLevelIdx + 1).ToString("D5"));
            }else if(UIServerNix.main._currentPage == "YouLose"){
                PluginScript.Instance.track(PrefixAnalytics + "GameOver/Retry/" + (GameManager.Instance.currentLevelIdx + 1).ToString("D5"));
            }else if(UIServerNix.main._currentPage == "Pause"){
                PluginScript.Instance.track(PrefixAnalytics + "Pause/Retry/" + (GameManager.Instance.currentLevelIdx + 1).ToString("D5"));
            }
            
            Prefs.Instance.lastClick = Time.time;
          
            AudioAssistant.Shot("nextPage");
            loadLevel(currentLevelIdx);
            
            // Retries from the pause page are not counted in RetryCount.
            if(!fromPause)
            {
                RetryCount++;
            }
           
            
            
            displayGoal();
         }
    }

    public void loadNextLevel()
    {
        // Gated by its own timestamp for 5 s, so a second tap on Next cannot load two levels
        // ahead.
        if (Time.time - nextLevelLastClick >= 5.0f)
        {


            PluginScript.Instance.track(PrefixAnalytics + "GoodJob/Next/" + (GameManager.Instance.currentLevelIdx + 1).ToString("D5"));
            nextLevelLastClick = Time.time;
          
            AudioAssistant.Shot("nextPage");
            Debug.LogError("loadNextLevel / Time.time : " + Time.time + " | Prefs.Instance.lastClick : " + nextLevelLastClick);

            // Loads index + 1, resets the retry count for the new level and shows its goal.
            loadLevel(currentLevelIdx + 1);
            RetryCount = 0;
            displayGoal();
        }
    }

    public void backToHome()
    {

        // Tracks the exit by the page it came from, unpauses so the next scene is not paused, and
        // in the Easter game calls KillMeIfIamFamous before loading the Home scene.
        if (UIServerNix.main._currentPage == "YouWin")
        {
            PluginScript.Instance.track(PrefixAnalytics + "GoodJob/Home/" + (GameManager.Instance.currentLevelIdx + 1).ToString("D5"));
        }
        else if (UIServerNix.main._currentPage == "YouLose")
        {
            PluginScript.Instance.track(PrefixAnalytics + "GameOver/Home/" + (GameManager.Instance.currentLevelIdx + 1).ToString("D5"));
        }
        else if (UIServerNix.main._currentPage == "Pause")
        {
            PluginScript.Instance.track(PrefixAnalytics + "Pause/Home/" + (GameManager.Instance.currentLevelIdx + 1).ToString("D5"));
        }

        AudioAssistant.Shot("nextPage");
        GlobalManager.Instance.SetPause(false);

        if(GameTypeManager.Instance.IsBlobPartyEaster2016)
        {
             LevelsManagerPrefab.Instance.KillMeIfIamFamous();
        }

        LoadingManager.LoadLevel(LoadingManager.enumSceneToLoad.Home);
    }

    public void backToLevelSelector()
    {

        // Same tracking and unpause as backToHome. The Easter game loads its own level selector
        // scene.
        if (UIServerNix.main._currentPage == "YouWin")
        {
            PluginScript.Instance.track(PrefixAnalytics + "GoodJob/LevelSelector/" + (GameManager.Instance.currentLevelIdx + 1).ToString("D5"));
        }
        else if (UIServerNix.main._currentPage == "YouLose")
        {
            PluginScript.Instance.track(PrefixAnalytics + "GameOver/LevelSelector/" + (GameManager.Instance.currentLevelIdx + 1).ToString("D5"));
        }
        else if (UIServerNix.main._currentPage == "Pause")
        {
            PluginScript.Instance.track(PrefixAnalytics + "Pause/LevelSelector/" + (GameManager.Instance.currentLevelIdx + 1).ToString("D5"));
        }

        AudioAssistant.Shot("nextPage");
        GlobalManager.Instance.SetPause(false);
        if(GameTypeManager.Instance.IsBlobPartyEaster2016)
        {
            LoadingManager.LoadLevel(LoadingManager.enumSceneToLoad.BlobPartyEaster2016LevelSelector);
        }
        else
        {
        LoadingManager.LoadLevel(LoadingManager.enumSceneToLoad.LevelSelector);
        }
    
    }

    public void showLosePopup(bool unityAdsFailed=false)
    {
		// The life is taken before the bot check, so bot runs lose it too. The bot then only gets
		// YouLost and skips tracking, sound and UI.
		LivesManager.SetTakeLiveNowForYouLosePopup();
		
		if(BadAssBot.ins.isBotActive)
        {
            BadAssBot.ins.YouLost();
            return;
        }

        SessionAssistant.main.TrackGameOver();
        AudioAssistant.Shot("YouLose");

        // Menu music replaces game music except in link games and IceMatch.
        if (!GameTypeManager.Instance.isLinkGame() && !GameTypeManager.Instance.IsIceMatch)
        {
            AudioAssistant.main.PlayMusic("Menu");
        }
        // Clearing isPlaying also makes KilledBlob ignore further pieces.
        SessionAssistant.main.isPlaying = false;

        FindObjectOfType<FieldCamera>().HideField();

        // When a rewarded video failed, a message dialog is shown first with YouLose as its return
        // page. Link games show the message upper-cased.
        if (unityAdsFailed)
        {
            if (GameTypeManager.Instance.isLinkGame() == true)
            {
                GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_noVideoLater"].ToUpper();
            }
            else
            {
                GlobalManager.Instance.DialogMessagePopupText = TextManager.translate["res_noVideoLater"];
            }
            
            UIServerNix.main.ShowPage("DialogMessage", "YouLose");
        }
        else
        {
            UIServerNix.main.ShowPage("YouLose");
        }

        SessionAssistant.interstitielFrom = "GameOver";
        SessionAssistant.main.checkShowInterstitiel();
    }

    /// <summary>
    /// A null test level means the profile is taken from the level list.
    /// </summary>
    public void loadLevel(int idx)
    {
        loadLevel(idx, null);
    }

    /// <summary>
    /// Rebuilds the level at idx in the required order. testLevel, when given, replaces the listed
    /// profile but still uses idx for the stored index and analytics.
    /// </summary>
    public void loadLevel(int idx, LevelProfile testLevel)
    {

        // On match games other than the Easter one, level index 0 greys the bottom bar. Every
        // other case restores it to white.
        if(GameTypeManager.Instance.isMatchGame() && !GameTypeManager.Instance.IsBlobPartyEaster2016)
        {
            if(idx == 0)
            {
                BottomBarButtonGrayNow();
            }else{
                BottomBarButtonUNGrayNow();
            }
        }
        else
        {
            BottomBarButtonUNGrayNow();
        }
        #region BACKGROUNDS
        // Background changes are skipped while the bot runs.
        if(!BadAssBot.ins.isBotActive) {
            if(
                (          GameTypeManager.Instance.isMatchGame() && GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Blob) 
                    || (GameTypeManager.Instance.isMatchGame() && GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Fruits)           

                    || GameTypeManager.Instance.IsBlobPartyEaster2016
                    ) 
                   {
                    // Weather applies only from index 11 on and only when both objects are
                    // assigned. Random.Range(0,10) gives 0 to 9: 1 is snow (10%) and 2 is rain
                    // (10%). Any other roll clears both and rolls again: 1 to 3 gives Day (30%)
                    // and the rest give Noon (70%).
                    if(snowGameObject != null && rainGameObject != null && idx > 10){
                        int weatherPick = UnityEngine.Random.Range(0,10);
                        switch(weatherPick)
                        {
                            case 1:
                                // The snow background is set only when snow was not already
                                // active, so consecutive snow levels keep the background already
                                // in place. Rain behaves the same way.
                                if(!snowGameObject.activeSelf)
                                {
                                    snowGameObject.SetActive(true);
                                    BackgroundManager.Instance.setBackground(BackgroundManager.enumBackgroundType.Snow);
                                }
                                if(rainGameObject.activeSelf)
                                {
                                     rainGameObject.SetActive(false);
                                }
                            break;
                            case 2:                        
                                if(!rainGameObject.activeSelf)
                                {
                                     rainGameObject.SetActive(true);
                                     BackgroundManager.Instance.setBackground(BackgroundManager.enumBackgroundType.Rain);
                                }
                                if(snowGameObject.activeSelf)
                                {
                                    snowGameObject.SetActive(false);
                                }
                            break;
                            default:
                                if(snowGameObject.activeSelf)
                                {
                                    snowGameObject.SetActive(false);
                                }
                                if(rainGameObject.activeSelf)
                                {
                                    rainGameObject.SetActive(false);
                                }
                                switch(UnityEngine.Random.Range(0,10))
                                {
                                    case 1:
                                    case 2:
                                    case 3:                                
                                      
                                        BackgroundManager.Instance.setBackground(BackgroundManager.enumBackgroundType.Day);
                                    break;
                                    default:
                                       
                                      
                                       BackgroundManager.Instance.setBackground(BackgroundManager.enumBackgroundType.Noon);
                                   
                                    break;
                                }
                            break;
                        }
                    }
            }else if(GameTypeManager.Instance.IsSlide && GameManager.Instance.currentLevelIdx < 10 )
            {
                        BackgroundManagerBis.Instance.setBackground(0);
            }else{
                        // The integer Range excludes the upper bound, so any index into BGs can be
                        // picked.
                        int bgIdx = UnityEngine.Random.Range(0, BackgroundManagerBis.Instance.BGs.Length);
                        BackgroundManagerBis.Instance.setBackground(bgIdx);
            }
        }

        #endregion
        
        // Score, pre-burst score and shuffle count start from zero on every load, retries
        // included.
        SessionAssistant.main.score = 0;
        SessionAssistant.main.scoreBeforeBurst = 0;

        SessionAssistant.main.shuffleCount = 0;
		
		// A life is taken on every load, including retries and next level.
		LivesManager.TakeLifeAtLevelStart();

        GlobalManager.Instance.SetPause(false);
		

        // Both indices are kept equal. Start reads the GlobalManager copy to resume this level
        // after a scene reload.
        currentLevelIdx = idx;
        GlobalManager.Instance.currentLevelIdx = idx;

        if (testLevel == null)
        {
            // idx must be within the level list, or the indexer throws.
            currentLevel = LevelsManagerPrefab.Instance.levels[currentLevelIdx];
        }
        else
        {
            currentLevel = testLevel;
        }


        // Counts chip entries equal to 9 and stores the total as stonesAtStartCount.
        int nbStone = 0;
        for (int i = 0; i < currentLevel.chip.Length; i++)
        {
            if (currentLevel.chip[i] == 9)
            {
                nbStone++;
            }
        }
		currentLevel.stonesAtStartCount = nbStone;
        currentLevel.branchesAtStartCount = SessionAssistant.main.branchesLeft;

        Field f = new Field(currentLevel.width, currentLevel.height);
        f.chipCount = currentLevel.chipCount;
        // Level chip counts below 3 become 5: 0 gives 5, while 3 stays 3.
        if (f.chipCount < 3)
        {
            f.chipCount = 5;
        }
        FieldAssistant.main.CreateField(f);

        // The session starts only after the field is created, and the field is shown after that.
        SessionAssistant.main.StartSession(currentLevel.target, currentLevel.limitation);
        
        FindObjectOfType<FieldCamera>().ShowField();

        canMoveChip = true;

        // Unused assets are released after each load except in bot runs.
        if(!BadAssBot.ins.isBotActive)
        Resources.UnloadUnusedAssets();

        PluginScript.Instance.track(PrefixAnalytics + "StartLevel/"+ (GlobalManager.Instance.currentLevelIdx + 1).ToString("D5"));
    }

    public void LevelWon(int idx, int score, int stars)
    {
        // The next level is unlocked if it exists. levelFinished moves only when that level was
        // still locked and this is not the Easter game, so winning index 4 for the first time sets
        // it to 5.
        if (LevelsManagerPrefab.Instance.levels.Count > idx + 1)
        {
            if (!GameTypeManager.Instance.IsBlobPartyEaster2016 && LevelsManagerPrefab.Instance.levels[idx + 1].Unlocked == false)
            {
                Prefs.Instance.levelFinished.val = idx + 1;
            }	
            LevelsManagerPrefab.Instance.levels[idx + 1].Unlocked = true;           
        }

        // Best score and stars keep their maximum.
        if (LevelsManagerPrefab.Instance.levels[idx].BestScore < score)
            LevelsManagerPrefab.Instance.levels[idx].BestScore = score;

        
        if (LevelsManagerPrefab.Instance.levels[idx].Stars < stars)
        {
            // Link games add only newly earned stars: improving from 1 to 3 adds 2.
            if (GameTypeManager.Instance.isLinkGame())
            {
                int nbNewStars = stars - LevelsManagerPrefab.Instance.levels[idx].Stars;
                Prefs.Instance.starCollected.val = Prefs.Instance.starCollected.val + nbNewStars;
            }
         LevelsManagerPrefab.Instance.levels[idx].Stars = stars;
        }

        // Match, Same and Slide games add the full star count on every win, replays included.
        if (GameTypeManager.Instance.isMatchGame())
        {
            Prefs.Instance.starCollected.val = Prefs.Instance.starCollected.val + stars;
        }
        if (GameTypeManager.Instance.IsSame)
        {
            Prefs.Instance.starCollected.val = Prefs.Instance.starCollected.val + stars;
        }
        if (GameTypeManager.Instance.IsSlide)
        {
            Prefs.Instance.starCollected.val = Prefs.Instance.starCollected.val + stars;

            // Every achievement whose threshold the score reaches is submitted, including ones
            // submitted on earlier wins.
            foreach (ScoreAchievment achi in achievments)
            {
                if (score >= achi.score)
                {
                    PluginScript.Instance.submitAchievement(achi.achievent);
                }
            }
        }
        // Level progress is saved once, after all updates.
        GamePrefs.Instance.saveLevelsPrefs();
    }

    /// <summary>
    /// Maps the chip type name at id to a colour, ignoring case. Unknown names give white. id must
    /// index chipTypes.
    /// </summary>
    public Color getColorFromSession(int id)
    {
        string type = FieldAssistant.main.chipTypes[id];

        switch (type.ToLower())
        {
            case "blue":
                return Color.blue;
            case "green":
                return Color.green;
            case "purple":
                return new Color(0.75f, 0, 1);
            case "red":
                return Color.red;
            case "yellow":
                return Color.yellow;
            case "orange":
                return new Color(1, 0.5f, 0);
            case "pink":
                return new Color(1.0f, 0, 0.5f);
            default:
                return Color.white;
        }
    }

    /// <summary>
    /// Returns the first chip type whose name matches, ignoring case, or -1. -1 is the same value
    /// KilledBlob treats as a piece with no colour.
    /// </summary>
    public int getIdFromColor(string colorName)
    {
        for (int i = 0; i < FieldAssistant.main.chipTypes.Length; i++)
        {
            if (FieldAssistant.main.chipTypes[i].ToLower() == colorName.ToLower())
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// When the app goes to the background, the game pauses only if the first bottom-bar image is
    /// exactly white (not greyed) and GameUI is found active. PauseGame then applies its own
    /// debounce and checks.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        if (paused == true)
        {
            if (BottomBarButtonImagesToGray.Count > 0)
            {
                if (BottomBarButtonImagesToGray[0] != null)
                {
                    if (BottomBarButtonImagesToGray[0].color == new Color(1, 1, 1, 1))
                    {
                        if (GameObject.Find("GameUI") != null)
                        {
                            if (GameObject.Find("GameUI").activeSelf)
                            {
                                PauseGame();
                            }
                        }
                    }
                }
            }
            
        }
    }

    public void MoreLife()
    {
        // Sets the flag, plays the click sound and opens the buy-lives popup with YouLose as its
        // return page.
        if (Time.time - Prefs.Instance.lastClick >= 0.35f)
        {
			
			Instance.DoNotDisplayHeartHideAtNextDisplay = true;
			
			AudioAssistant.Shot("nextPage");
			
			UIServerNix.main.ShowPage("BuyLivesPopup", "YouLose");
            
        }
    }

    public void PauseGame()
    {
        // The click time is recorded before the checks, so a refused press still blocks another
        // one for 0.35 s.
        if (Time.time - Prefs.Instance.lastClick >= 0.35f)
        {
            Prefs.Instance.lastClick = Time.time;

            if (!canMoveChip)
            {
                return;
            }

            // Pausing is refused with under 2 s of time left or with no moves left. Other
            // limitation types pass unchecked.
            switch (LevelProfile.main.limitation)
            {
                case Limitation.Time:
					if (SessionAssistant.main.timeLeft < 2.0f)
						return;
					break;
                case Limitation.Moves:
                    if (SessionAssistant.main.GetMovesCount() < 1)
                        return;
                    break;
            }

            // No pause is allowed while the end-of-level burst is running.
            if (SessionAssistant.main.isBurningEndLevel)
            {
                return;
            }

            AudioAssistant.Shot("nextPage");
            // Chip movement is locked before the pause page opens and the global pause is set.
            canMoveChip = false;
            UIServerNix.main.ShowPage("Pause");

            GlobalManager.Instance.SetPause(true);
        }
    }

    public void UnPauseGame()
    {
        // Reverses PauseGame: unlocks chips, shows the game UI and clears the global pause, behind
        // the same 0.35 s debounce.
        if (Time.time - Prefs.Instance.lastClick >= 0.35f)
        {
            Prefs.Instance.lastClick = Time.time;

            AudioAssistant.Shot("nextPage");
            canMoveChip = true;
            UIServerNix.main.ShowPage("GameUI");
            GlobalManager.Instance.SetPause(false);
        }
    }

    public void BoosterSwitch()
    {
        
        // Each booster method opens the page of the same name, with no debounce or pause.
        UIServerNix.main.ShowPage("BoosterSwitch");
    }

    public void BoosterCut()
    {

        UIServerNix.main.ShowPage("BoosterCut");
    }

    public void BoosterFinger()
    {
        UIServerNix.main.ShowPage("BoosterFinger");
    }

    public void BackToGame()
    {
        // Returns to the game UI with the back sound. It leaves the canMoveChip and pause state
        // unchanged.
        AudioAssistant.Shot("backClicked");
        UIServerNix.main.ShowPage("GameUI");
    }

    public void BottomBarButtonGrayNow()
    {
        for (int i = 0; i < BottomBarButtonImagesToGray.Count; i++)
        {
            // The exact grey and white values matter: OnApplicationPause compares the first
            // image's colour to pure white.
            BottomBarButtonImagesToGray[i].color = new Color(0.5f, 0.5f, 0.5f, 1);
        }
    }

    public void BottomBarButtonUNGrayNow()
    {
        for (int i = 0; i < BottomBarButtonImagesToGray.Count; i++)
        {
            BottomBarButtonImagesToGray[i].color = new Color(1, 1, 1, 1);
        }
    }

    /// <summary>
    /// Plays the click sound, pauses and opens the shop with the given page as its return page.
    /// </summary>
    public void showShop(string backToPage)
    {

        AudioAssistant.Shot("nextPage");
        GlobalManager.Instance.SetPause(true);
        UIServerNix.main.ShowPage("Shop", backToPage);
    }


    public void showShop()
    {

        // Opened from the pause page: tracks the visit and pauses, without a click sound or a
        // return page.
        PluginScript.Instance.track(PrefixAnalytics + "Pause/Shop");
        GlobalManager.Instance.SetPause(true);

        UIServerNix.main.ShowPage("Shop");
    }
}
