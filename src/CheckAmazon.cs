/*
 * Trims the home screen when AndroidPlugin.Core.IsAmazon() returns true or the editor test flag is
 * set. It finds the root UI object ("Canvas", else "UIRoot") and destroys whichever unsupported
 * buttons and popups exist. It then lays out the four remaining bottom buttons evenly, moves the
 * play button by game type and skin, and lowers both quit-popup buttons. In all other builds the
 * script destroys its own GameObject and changes nothing.
 */
using UnityEngine;

public class CheckAmazon : MonoBehaviour
{
    /// <summary>
    /// Static so it can be switched on without a store build. An error is logged on every Awake
    /// while it is set.
    /// </summary>
    public static bool TestAmazon_InEditor = false;

    GameObject btn_appofday;
    GameObject btn_gameservices;
    GameObject popup_gameservices;
    GameObject btn_moregames;
    GameObject btn_othergames;

    RectTransform btn_facebook;
    RectTransform btn_share;
    RectTransform btn_settings;
    RectTransform btn_newsletter;
    RectTransform btn_play;
    RectTransform btn_quitYes;
    RectTransform btn_quitNo;

    /// <summary>
    /// Half-width of the bottom button row. The four buttons sit at -0.75, -0.25, 0.25 and 0.75
    /// times this, so a value of 400 gives x positions -300, -100, 100 and 300.
    /// </summary>
    public float maxHomeButtonsPos;

    GameObject canvas;

    void Awake()
    {
        if (TestAmazon_InEditor)
        {
            Debug.LogError("AMAZON EN MODE TEST !!!!!!!!!!!!!!!!");
        }
        if (AndroidPlugin.Core.IsAmazon() || TestAmazon_InEditor)
        {
            // The trimming below runs only inside this branch, so it happens once per Awake in the
            // qualifying builds.
            canvas = GameObject.Find("Canvas") != null ? GameObject.Find("Canvas") : GameObject.Find("UIRoot");

            checkObjects_NeedToDelete();
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    void checkObjects_NeedToDelete()
    {
        if (canvas.transform.FindChild("Home") == null) Debug.Log("Home = null");
        if (canvas.transform.FindChild("Home").FindChild("Panel (Bottom Center)") == null) Debug.Log("BotPanel = null");
        if (canvas.transform.FindChild("Home").FindChild("Panel (Middle Center)") == null) Debug.Log("MidPanel = null");
        if (canvas.transform.FindChild("QuitPopup") == null && canvas.transform.FindChild("Popups").transform.FindChild("QuitPopup") == null) Debug.Log("QuitPopup = null");

        // Link games with the Valentine or Easter skin nest their buttons one level deeper under
        // "BottomBar". moveButtons repeats this lookup, and the two must stay the same.
        Transform botPanel = canvas.transform.FindChild("Home").FindChild("Panel (Bottom Center)");
        if (GameTypeManager.Instance.isLinkGame())
        {
            if (GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Valentine || GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Easter)
            {
                 botPanel = canvas.transform.FindChild("Home").FindChild("Panel (Bottom Center)").FindChild("BottomBar");
            }
        }
        

       
        Transform midPanel = canvas.transform.FindChild("Home").FindChild("Panel (Middle Center)");

        // The quit popup is either a direct child of the root or sits under "Popups".
        Transform QuitPopup = canvas.transform.FindChild("QuitPopup");
        if (QuitPopup == null)
            QuitPopup = canvas.transform.FindChild("Popups").transform.FindChild("QuitPopup");



        // Each removal is guarded, so a skin that lacks a given button simply skips it. FindChild
        // matches direct children by name.
        if (botPanel.FindChild("AOD") != null)
        {
            btn_appofday = botPanel.FindChild("AOD").gameObject;
            Destroy(btn_appofday);
        }
        if (botPanel.FindChild("ButtonGameServices") != null)
        {
            btn_gameservices = botPanel.FindChild("ButtonGameServices").gameObject;
            Destroy(btn_gameservices);
        }
        if (canvas.transform.FindChild("GameServicesPopup") != null)
        {
            popup_gameservices = canvas.transform.FindChild("GameServicesPopup").gameObject;
            Destroy(popup_gameservices);
        }
        if (midPanel.FindChild("ButtonMoreGame") != null)
        {
            btn_moregames = midPanel.FindChild("ButtonMoreGame").gameObject;
            Destroy(btn_moregames);
        }
        if (QuitPopup.FindChild("ButtonOtherGames") != null)
        {
            btn_othergames = QuitPopup.FindChild("ButtonOtherGames").gameObject;
            Destroy(btn_othergames);
        }

        // Repositioning runs after the removals, and only in builds where they ran.
        moveButtons();
    }

    void moveButtons()
    {
        Transform botPanel  = canvas.transform.FindChild("Home").FindChild("Panel (Bottom Center)");
        if (GameTypeManager.Instance.isLinkGame())
        {
            if (GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Valentine || GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Easter)
            {
                botPanel = canvas.transform.FindChild("Home").FindChild("Panel (Bottom Center)").FindChild("BottomBar");
            }
        }
        Transform midPanel = canvas.transform.FindChild("Home").FindChild("Panel (Middle Center)");

        Transform QuitPopup = canvas.transform.FindChild("QuitPopup");
        if (QuitPopup == null)
            QuitPopup = canvas.transform.FindChild("Popups").transform.FindChild("QuitPopup");



        // Setup des boutons
 
            btn_newsletter = botPanel.FindChild("ButtonnewsLetter").GetComponent<RectTransform>();
            // Only x changes for the bottom buttons; each keeps its own y.
            btn_newsletter.anchoredPosition = new Vector2(-maxHomeButtonsPos * 0.75f, btn_newsletter.anchoredPosition.y);
        
        
            btn_facebook = botPanel.FindChild("ButtonFacebook").GetComponent<RectTransform>();
            btn_facebook.anchoredPosition = new Vector2(-maxHomeButtonsPos * 0.25f, btn_facebook.anchoredPosition.y);
        
        
            btn_share = botPanel.FindChild("ButtonShare").GetComponent<RectTransform>();
            btn_share.anchoredPosition = new Vector2(maxHomeButtonsPos * 0.25f, btn_share.anchoredPosition.y);
        

       
                        btn_settings = botPanel.FindChild("ButtonSettings").GetComponent<RectTransform>();
                        btn_settings.anchoredPosition = new Vector2(maxHomeButtonsPos * 0.75f, btn_settings.anchoredPosition.y);

        // Play button height depends on the game and skin. Valentine link games move
        // "BACKButtonHomePlay" to -30, Easter link games use 100, the Fruits match skin uses 50,
        // and all others use -100.
        if (GameTypeManager.Instance.isLinkGame())
        {
            if (GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Valentine)
            {
                btn_play = midPanel.FindChild("BACKButtonHomePlay").GetComponent<RectTransform>();
                btn_play.anchoredPosition = new Vector2(btn_play.anchoredPosition.x, -30f);
            }
            else
            {
                btn_play = midPanel.FindChild("ButtonHomePlay").GetComponent<RectTransform>();
                if (GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Easter)
                {
                    btn_play.anchoredPosition = new Vector2(btn_play.anchoredPosition.x, 100f);
                }
                else
                {
                    btn_play.anchoredPosition = new Vector2(btn_play.anchoredPosition.x, -100f);
                }
            }
        }
        else
        {
            btn_play = midPanel.FindChild("ButtonHomePlay").GetComponent<RectTransform>();
            if (GameTypeManager.Instance.isMatchGame() && GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Fruits)
            {
                btn_play.anchoredPosition = new Vector2(btn_play.anchoredPosition.x, 50f);
            }
            else
            {
                btn_play.anchoredPosition = new Vector2(btn_play.anchoredPosition.x, -100f);
            }
        }
        // Both quit-popup buttons keep their x and are set to the same y of -20.
        btn_quitYes = QuitPopup.FindChild("ButtonYes").GetComponent<RectTransform>();
        btn_quitYes.anchoredPosition = new Vector2(btn_quitYes.anchoredPosition.x, -20);
        btn_quitNo = QuitPopup.FindChild("ButtonNo").GetComponent<RectTransform>();
        btn_quitNo.anchoredPosition = new Vector2(btn_quitNo.anchoredPosition.x, -20);
    }

}
