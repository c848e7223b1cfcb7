/*
 * Drives a bottom bar that promotes one randomly chosen other game and opens its store page when
 * clicked. The first OnEnable runs Init, which copies the bar background from GameManager, derives
 * the current game name from the package name and filters items. Every OnEnable then either hides
 * the bar's children on the win or lose page before level index 10, or shows them, rewires the
 * button and picks an item. While AndroidPlugin.Core.IsAmazon() is true, the bar is scaled to
 * almost nothing and clicks do nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;


public class BottomAutoPromo : MonoBehaviour
{
    #region Singleton
    private static BottomAutoPromo instance = null;

    public static BottomAutoPromo Instance
    {
        get { return instance; }
    }

    void Awake()
    {

        //Check if instance already exists
        if (instance != null && instance != this)
        {
            Destroy(this);
            Destroy(gameObject);
            return;
        }


        instance = this;
    }
    #endregion

    [Serializable]
    public class BottomItem
    {
        public string gameName;
        public Sprite icon;
        public string packageName;
        public string MiniPageUrl = "http://m.renrivan.com/";
        public string iTunesId;

        /// <summary>
        /// Match-engine items that belong to the running project are dropped in Init; project names
        /// the project each item belongs to.
        /// </summary>
        public bool isMatchEngineGame = false;
        public BadAssBot.enumProjects project = BadAssBot.enumProjects.BlobParty;

    }

    BottomItem currentItem;
    public Text gameNameText;
    public Image gameIcon;
    public Image BottomBarBack;

    [SerializeField]
    public List<BottomItem> items;
    string currentGameName = "NotSet";
    public GameObject[] childrenGameObjects;

    Button button;

    bool isInit = false;
    
    void Start()
    {
    }
    
    void Init()
    {
        BottomBarBack.sprite = GameManager.Instance.UIGameBottomBarBack.sprite;
        // Strips the shared package prefix so the remainder names the current game in the referrer
        // parameters.
        currentGameName = AndroidPlugin.Core.PackageName.Replace("com.renrivan.game.", "");
        // For BlobPartyEaster2016, the first BlobParty match-engine item is removed as well,
        // because the filter below would otherwise keep it.
        if (BadAssBot.ins.currentBotProject == BadAssBot.enumProjects.BlobPartyEaster2016)
        {
            items.Remove(items.Find(s => s.isMatchEngineGame && s.project == BadAssBot.enumProjects.BlobParty));
        }
        // Keeps non-match-engine items and match-engine items of other projects, then drops any
        // item with an empty packageName, whatever its kind.
        items = items.FindAll(s=>(s.isMatchEngineGame && s.project != BadAssBot.ins.currentBotProject || !s.isMatchEngineGame) && s.packageName != string.Empty);
        isInit = true;
        if (AndroidPlugin.Core.IsAmazon())
        {
            // Shrinking the scale hides the bar while the object stays active.
            this.transform.localScale = new Vector3(0.0001f, 0.0001f, 0.0001f);
            return;
        }
    }

    void OnEnable()
    {
        if (!isInit)
        {
            Init();
        }

        if (AndroidPlugin.Core.IsAmazon())
        {
            return;
        }

        button = this.GetComponent<Button>();
        // Clearing the listeners first keeps repeated enables from stacking several OnClickMe
        // handlers.
        button.onClick.RemoveAllListeners();

        if(UIServerNix.main._currentPage == "YouWin" || UIServerNix.main._currentPage == "YouLose")
        {
            // On the win or lose page before level index 10, the children are hidden, no listener
            // is added and currentItem is left unchanged.
            if(GameManager.Instance.currentLevelIdx < 10)
            {
                for (int i = 0; i < childrenGameObjects.Length; i++)
                {
                    if (childrenGameObjects[i].activeSelf)
                    {
                        childrenGameObjects[i].SetActive(false);
                    }
                }
                return;
            }
        }
        
        for(int i = 0; i < childrenGameObjects.Length; i++)
        {
            if (!childrenGameObjects[i].activeSelf)
            {
                childrenGameObjects[i].SetActive(true);
            }
        }

        button.onClick.AddListener(() => { OnClickMe(); });

        // Random.Range with int bounds excludes the max, so any index from 0 to Count-1 can be
        // picked; an empty items list throws here.
        currentItem = items[UnityEngine.Random.Range(0, items.Count)];
        gameIcon.sprite = currentItem.icon;
        gameNameText.text = currentItem.gameName;
    }

    IEnumerator hideBottomBar()
    {
        yield return new WaitForSeconds(0.1f);
        this.gameObject.SetActive(false);
    }

    void OnClickMe()
    {
        if (AndroidPlugin.Core.IsAmazon())
        {
            return;
        }
        // The referrer parameters are already URL-encoded and tag the click with the current game
        // name.
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + currentItem.packageName + "&referrer=utm_source%3DPauseScreen%26utm_medium%3DPause-" + currentGameName + "%26utm_campaign%3DPause-" + currentGameName + "");
    }	
}
