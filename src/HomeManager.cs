/*
 * Runs the home menu: its buttons, the Escape-key quit dialog, and an idle loop that plays a
 * random blob animation item at random intervals. Most button handlers follow one pattern: a 0.35
 * s debounce on the shared Prefs.Instance.lastClick, the static canClick gate, a click sound, and
 * then delayEndSound, which runs the matching go... method once that sound has finished. Page
 * changes go through UIServerNix.main.ShowPage, and Update reads _currentPage to switch between
 * the "Empty" and "Quit" pages. Start begins the idle loop, and it continues only while
 * homeBlobAnimEnded is called back.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.UI;

public class HomeManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake to run. Later copies destroy themselves, so Instance always returns
    /// the first one.
    /// </summary>
    static HomeManager instance;
    /// <summary>
    /// Static, so it outlives this object. It is false while delayEndSound waits, which blocks
    /// every other sound-delayed action. Awake resets it so a value left false by an earlier scene
    /// cannot lock the buttons.
    /// </summary>
    public static bool canClick = true;

    public HomeBlobAnimItem[] blobAnimItem;
    public Sprite[] blobAnimSprites;
    public AudioClip[] blobAnimSounds;
    public static HomeManager Instance
    {
        get { return instance; }
    }
    public GameObject levelSelectorObject;

    void Awake()
    {
        // A second HomeManager removes both the component and its GameObject and skips the rest of
        // Awake.
        if (instance != null && instance != this)
        {
            Destroy(this);
            Destroy(gameObject);
            return;
        }
        else
        {
            instance = this;
            canClick = true;
        }

        // When this game-type flag is set, the skin is forced to Normal before GamePrefs is
        // initialised with true.
        if (GameTypeManager.Instance.IsBlobPartyEaster2016)
        {
            GameTypeManager.Instance._skintype = GameTypeManager.GameSkinType.Normal;
            GamePrefs.Instance.Init(true);
        }

    }


    /// <summary>
    /// Plays exactly one item, then stops. The float Range waits between 2 and 5 seconds. The int
    /// Range excludes its maximum, so the index runs from 0 to Length-1.
    /// </summary>
    private IEnumerator playBlobOnHome()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 5f));
        blobAnimItem[UnityEngine.Random.Range(0, blobAnimItem.Length)].playAnimNow();
    }
    /// <summary>
    /// Each call schedules one more delayed play. Without these callbacks the idle loop stops after
    /// its first animation.
    /// </summary>
    internal void homeBlobAnimEnded()
    {
        StartCoroutine(playBlobOnHome());
    }
    void Start()
    {
        Cloud.I.enabled = true;
        PluginScript.Instance.track("Home");
        GlobalManager.Instance.SetPause(false);

        AudioAssistant.main.PlayMusic("Menu");
        if (!AndroidPlugin.Core.IsAmazon())
        {
            GameServicesManager.Instance.ShowGameservicePopup();
        }
        // Adds one to the launch counter on every Start of the home scene.
        Prefs.Instance.AddLaunchCount();
        Input.multiTouchEnabled = false;

        // With an empty array, Range(0, 0) returns 0 and indexing blobAnimItem would throw, so the
        // loop is not started.
        if (blobAnimItem != null && blobAnimItem.Length > 0)
            StartCoroutine(playBlobOnHome());

        PluginScript.Instance.showPromo();
    }


    void ShowRate()
    {
    }
    /// <summary>
    /// Time of the last Escape-driven page switch, used for a 0.5 s debounce. QuitnoClicked also
    /// sets it.
    /// </summary>
    float lastEscape;


    void Update()
    {
        // Escape switches between the two pages. For example, Escape at 3.0 s opens Quit, Escape
        // at 3.3 s is ignored (0.3 < 0.5), and Escape at 3.6 s goes back to Empty. On any other
        // page, Escape does nothing.
        if (Input.GetKeyUp(KeyCode.Escape)
        && UIServerNix.main._currentPage == "Empty"
        && Time.time - lastEscape > .5f)
        {
            lastEscape = Time.time;
            PluginScript.Instance.track("Home/Quit");
            AudioAssistant.Shot("nextPage");
            UIServerNix.main.ShowPage("Quit");
        }
        else if (Input.GetKeyUp(KeyCode.Escape)
        && UIServerNix.main._currentPage == "Quit"
        && Time.time - lastEscape > .5f)
        {
            lastEscape = Time.time;
            UIServerNix.main.ShowPage("Empty");
            AudioAssistant.Shot("nextPage");
        }

    }

    public void HomePlayButtonClick()
    {
        AudioAssistant.Shot("nextPage");
        PluginScript.Instance.track("Home/Play");
        // If level index 1 is locked, only the first level is playable, so the game starts on
        // level 0 and skips the selector. At least two levels must exist or the index throws.
        if (!LevelsManagerPrefab.Instance.levels[1].Unlocked)
        {
            GlobalManager.Instance.currentLevelIdx = 0;
            LoadingManager.LoadLevel(LoadingManager.enumSceneToLoad.Game);
        }
        else
        {
            LoadingManager.LoadLevel(LoadingManager.enumSceneToLoad.LevelSelector);
        }

    }
    public void HomePlayButtonBlobEaster2016Click()
    {
        AudioAssistant.Shot("nextPage");
        PluginScript.Instance.track("Home/PlayEaster2016");
        LoadingManager.LoadLevel(LoadingManager.enumSceneToLoad.BlobPartyEaster2016LevelSelector);
    }
    public void MoreGamesClick()
    {

        // The same 0.35 s window guards most handlers and shares one timestamp. A click at 10.00 s
        // passes, and any guarded click at 10.20 s is ignored, even on another button.
        if (Time.time - Prefs.Instance.lastClick >= 0.35f)
        {
            Prefs.Instance.lastClick = Time.time;

            if (canClick)
            {
                AudioAssistant.Shot("nextPage");
                // The action waits for the length of nextPage[0] plus 0.1 s, so it runs after the
                // click sound rather than over it.
                StartCoroutine(delayEndSound(AudioAssistant.main.nextPage[0], () =>
                {
                    goMoreGame();
                }));
            }
        }
    }

    void goMoreGame()
    {

        PluginScript.Instance.showMoreGames();
        PluginScript.Instance.track("Home/MoreGames");
        Prefs.Instance.moreGames.val++;
    }

    public void OtherGameClicked()
    {
        if (Time.time - Prefs.Instance.lastClick >= 0.35f)
        {
            Prefs.Instance.lastClick = Time.time;
            if (canClick)
            {
                AudioAssistant.Shot("nextPage");
                StartCoroutine(delayEndSound(AudioAssistant.main.nextPage[0], () =>
                    {
                        gOthereGame();
                    }));
            }
        }
    }

    void gOthereGame()
    {
        PluginScript.Instance.showOtherGames();
        PluginScript.Instance.track("Quit/OtherGames");
        Prefs.Instance.moreGames.val++;
    }

    /// <summary>
    /// Opens Quit only from the empty page. Unlike the Escape path, it does not update lastEscape.
    /// </summary>
    public void GoToQuitScreen()
    {
        if (UIServerNix.main._currentPage == "Empty")
        {
            PluginScript.Instance.track("Home/Quit");
            AudioAssistant.Shot("nextPage");
            UIServerNix.main.ShowPage("Quit");
        }
    }
    public void QuitnoClicked()
    {
        if (Time.time - Prefs.Instance.lastClick >= 0.35f)
        {
            Prefs.Instance.lastClick = Time.time;
            // Setting lastEscape here means an Escape pressed within 0.5 s of closing the dialog
            // will not reopen it.
            lastEscape = Time.time;
            AudioAssistant.Shot("nextPage");
            UIServerNix.main.ShowPage("Empty");
        }
    }

    public void GoHome()
    {
        PluginScript.Instance.track("Home");
        AudioAssistant.Shot("nextPage");
        UIServerNix.main.ShowPage("Home");
    }

    public void GoSettings()
    {
        if (Time.time - Prefs.Instance.lastClick >= 0.35f)
        {
            Prefs.Instance.lastClick = Time.time;

            // Refreshes before the page is shown, so the page opens with current values.
            RefreshSettings();

            PluginScript.Instance.track("Home/Settings");
            AudioAssistant.Shot("nextPage");
            UIServerNix.main.ShowPage("Settings");
        }
    }
    public void RefreshSettings()
    {
        GoRefreshSettings();
        // Runs the refresh again one second later. Invoke finds the method by its name string, so
        // renaming GoRefreshSettings would silently stop this second call.
        Invoke("GoRefreshSettings", 1);
    }
    public Text fbLogin;

    public Button fbInvite;

    public void GoRefreshSettings()
    {
    }

    public void YesQuit()
    {
        PluginScript.Instance.track("Quit/Yes");
        Application.Quit();
    }

    public void PrivacyPolicy()
    {
        if (Time.time - Prefs.Instance.lastClick >= 0.35f)
        {
            Prefs.Instance.lastClick = Time.time;

            if (canClick)
            {
                AudioAssistant.Shot("nextPage");
                StartCoroutine(delayEndSound(AudioAssistant.main.nextPage[0], () =>
                    {
                        goPrivacy();
                    }));
            }
        }
    }
    void goPrivacy()
    {

        Application.OpenURL("http://www.gamestudio.example/privacypolicy/");
        PluginScript.Instance.track("Settings/PrivacyPolicy");
    }


    public void FacebookClicked()
    {
        if (Time.time - Prefs.Instance.lastClick >= 0.35f)
        {
            Prefs.Instance.lastClick = Time.time;
            // The counter rises before canClick is checked, so a click blocked by the gate is
            // still counted.
            Prefs.Instance.checkFB.val++;
            if (canClick)
            {
                AudioAssistant.Shot("nextPage");
                StartCoroutine(delayEndSound(AudioAssistant.main.nextPage[0], () =>
                    {
                        goFB();
                    }));
            }
        }
    }

    void goFB()
    {
        PluginScript.Instance.showMagmaFacebook();
        PluginScript.Instance.track("Home/Facebook");
    }

    public void NewsLetterClicked()
    {
        if (Time.time - Prefs.Instance.lastClick >= 0.35f)
        {
            Prefs.Instance.lastClick = Time.time;

            if (canClick)
            {
                AudioAssistant.Shot("nextPage");
                StartCoroutine(delayEndSound(AudioAssistant.main.nextPage[0], () =>
                {
                    goNews();
                }));
            }
        }
    }

    void goNews()
    {
        Application.OpenURL(PluginScript.Instance.newsletterURl);
        Prefs.Instance.newsletter.val++;
        PluginScript.Instance.track("Home/NewsLetter");
    }

    public void Share()
    {
        if (Time.time - Prefs.Instance.lastClick >= 0.35f)
        {
            Prefs.Instance.lastClick = Time.time;

            if (canClick)
            {
                AudioAssistant.Shot("nextPage");
                StartCoroutine(delayEndSound(AudioAssistant.main.nextPage[0], () =>
                {
                    goShare();
                }));
            }
        }
    }
    void goShare()
    {
        // Fills the share template: "%1s" becomes the translated app name and "%2s" becomes
        // googlshare. For example, "Play %1s at %2s" becomes "Play <app name> at <share text>".
        string toshare = TextManager.translate["res_share"].Replace("%1s", TextManager.translate["app_name"]).Replace("%2s", PluginScript.Instance.googlshare);
        PluginScript.Instance.share(toshare, TextManager.translate["app_name"], TextManager.translate["app_name"], PluginScript.Instance.minipage);
        Prefs.Instance.share.val++;
        PluginScript.Instance.track("Home/Share");
    }
    public void GameCenterClicked()
    {
        {
            // Uses the debounce but not canClick or the sound delay, so it acts at once, even
            // while another delayed action is pending.
            if (Time.time - Prefs.Instance.lastClick >= 0.35f)
            {
                Prefs.Instance.lastClick = Time.time;
                GameServicesManager.Instance.ShowGameservicePopup();
                UIServerNix.main.ShowPage("GameServicesPopup");
                AudioAssistant.Shot("nextPage");
            }
        }

    }

    /// <summary>
    /// Closes the gate, waits for the clip length plus 0.1 s (or just 0.1 s when sound is muted),
    /// runs onFinish, then reopens the gate. A 0.4 s clip gives a 0.5 s wait.
    /// </summary>
    public IEnumerator delayEndSound(AudioClip clip, Action onFinish)
    {
        canClick = false;
        float delay = clip.length;
        if (AudioAssistant.main.muteSound)
        {
            delay = 0;
        }
        Debug.Log("delay : " + delay + " clipname=" + clip.name);
        yield return new WaitForSeconds(0.1f + delay);
        onFinish();
        // If onFinish throws, the coroutine ends before this line and canClick stays false.
        canClick = true;
    }

}
