/*
 * Sizes and anchors a UI RectTransform so that it reserves screen space for the ad entry at
 * indexPubPluginScript in PluginScript.Instance.listAds. On enable it can ask PluginScript to show
 * that ad. It then scales the ad's base size by a DPI value, adds margins that depend on the
 * position, converts the result to canvas units, and writes it into both the RectTransform and a
 * LayoutElement. Finally it pins the pivot and anchors to the matching screen edge. On disable it
 * can hide the ad again, and ExecuteInEditMode makes the same layout run in the editor.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class AdsSprite_Match : MonoBehaviour
{
    /// <summary>
    /// Extra space in pixels, added once or twice to each axis depending on position before the
    /// size is converted to canvas units.
    /// </summary>
    public int margin = 10;
    /// <summary>
    /// Both position and type read the listAds entry at indexPubPluginScript on every access, so
    /// that index must point at a valid entry before OnEnable reaches the sizing code.
    /// </summary>
    public PluginProps.AdUserPos position { get { return PluginScript.Instance.listAds[indexPubPluginScript].position; } }
    public PluginProps.AdUserType type { get { return PluginScript.Instance.listAds[indexPubPluginScript].type; } }
    public RectTransform rectTr;
    public LayoutElement layoutElement;
    public Canvas canvas;

    /// <summary>
    /// Each flag limits resizing and re-anchoring to its own axis; an axis left false keeps its
    /// existing size, pivot and anchors.
    /// </summary>
    public bool resizeHeight, resizeWidth;
    /// <summary>
    /// Added to sizeDelta only, not to the LayoutElement sizes, so the rect can be larger than the
    /// size the layout reserves for it.
    /// </summary>
    public float margeHeight, margeWidth;
    
    /// <summary>
    /// When autoPub is true and indexPubPluginScript is not -1, enabling shows the ad and disabling
    /// hides it; -1 means no ad is driven from here.
    /// </summary>
    public bool autoPub = false;
    public int indexPubPluginScript = -1;


    public void OnDisable()
    {
        // The implicit Unity bool check on PluginScript.Instance skips the call when the plugin
        // object is missing or already destroyed.
        if (autoPub && indexPubPluginScript != -1 && PluginScript.Instance)
        {
            PluginScript.Instance.hidePub(indexPubPluginScript);
        }
    }

    public void OnEnable()
    {
		//If ads are off, disable our display
		if( PluginScript.Instance.pub == false)
		{
			// Deactivating makes Unity call OnDisable, which hides the ad when autoPub is set; the
			// return skips all sizing.
			gameObject.SetActive(false);
			return;
		}
		else if (autoPub && indexPubPluginScript != -1)
        {
			PluginScript.Instance.showPub(indexPubPluginScript, 0, 0);
        }
            


        // Base sizes: 300x250 for a square ad, otherwise 1024x90 when Utils.isTablet is true and
        // 320x50 elsewhere.
        bool isSquare = type == PluginProps.AdUserType.SQUARE;
        float width = isSquare ? 300 : Utils.isTablet ? 1024 : 320;
        float height =  isSquare ? 250 : Utils.isTablet ? 90 : 50;

        // Missing references are filled from this GameObject, and a LayoutElement is added when
        // none exists, so the min and preferred sizes below always have a target.
        if (rectTr == null)
            rectTr = GetComponent<RectTransform>();
        if (layoutElement == null)
            layoutElement = GetComponent<LayoutElement>();
        if (layoutElement == null)
            layoutElement = gameObject.AddComponent<LayoutElement>();

        // Ratio of the real screen height to the CanvasScaler reference height, used to turn
        // pixels into canvas units; canvas must be assigned and must carry a CanvasScaler.
        // Example: a 1920-pixel screen over a 960 reference gives 2.
        float scaleFactor = Screen.height / canvas.GetComponent<CanvasScaler>().referenceResolution.y;
        
        float widthDPI = Screen.dpi == 0 ? 160 : Screen.dpi;
        float heightDPI = Screen.dpi == 0 ? 160 : Screen.dpi;

		widthDPI = AndroidPlugin.Core.dpi( 160 );
		heightDPI = AndroidPlugin.Core.dpi( 160 );


        // Scales the base size by dpi/160: with a dpi value of 320, a 320x50 banner becomes
        // 640x100 before margins are added.
        float W = width * widthDPI / 160;
        float H = height * heightDPI / 160;

        // Height margin: one margin for the corners and TOP/BOTTOM, two for LEFT, RIGHT and
        // CENTER. Example: TOP with margin 10 turns H 100 into 110.
        switch (position)
        {
            case PluginProps.AdUserPos.TOPLEFT:
            case PluginProps.AdUserPos.TOPRIGHT:
            case PluginProps.AdUserPos.BOTTOMLEFT:
            case PluginProps.AdUserPos.BOTTOMRIGHT:
            case PluginProps.AdUserPos.TOP:
            case PluginProps.AdUserPos.BOTTOM:
                H += margin;
                break;
            case PluginProps.AdUserPos.LEFT:
            case PluginProps.AdUserPos.RIGHT:
            case PluginProps.AdUserPos.CENTER:
                H += margin * 2;
                break;
        }

        // Width margin: one for the corners and LEFT/RIGHT, two for TOP, BOTTOM and CENTER;
        // continuing the TOP example, W 640 becomes 660.
        switch (position)
        {
            case PluginProps.AdUserPos.TOPLEFT:
            case PluginProps.AdUserPos.TOPRIGHT:
            case PluginProps.AdUserPos.BOTTOMLEFT:
            case PluginProps.AdUserPos.BOTTOMRIGHT:
            case PluginProps.AdUserPos.LEFT:
            case PluginProps.AdUserPos.RIGHT:
                W += margin;
                break;
            case PluginProps.AdUserPos.TOP:
            case PluginProps.AdUserPos.BOTTOM:
            case PluginProps.AdUserPos.CENTER:
                W += margin * 2;
                break;
        }
        
        // Sizes are divided by scaleFactor to get canvas units. With scaleFactor 2, H 110 reserves
        // a height of 55, and sizeDelta gets 55 plus margeHeight.
        if (resizeHeight)
        {
            rectTr.sizeDelta = new Vector2(rectTr.sizeDelta.x, H / scaleFactor + margeHeight);
            layoutElement.minHeight = H / scaleFactor;
            layoutElement.preferredHeight = H / scaleFactor;
        }
        if (resizeWidth)
        {
            rectTr.sizeDelta = new Vector2(W / scaleFactor + margeWidth, rectTr.sizeDelta.y);
            layoutElement.minWidth = W / scaleFactor;
            layoutElement.preferredWidth = W / scaleFactor;
        }

        // On each resized axis the pivot and both anchors get the same value, so sizeDelta on that
        // axis equals the rect size and the rect sticks to that point. y is 1 for top positions,
        // 0.5 for LEFT, CENTER and RIGHT, and 0 for bottom ones. x is 0 for TOPLEFT and
        // BOTTOMLEFT, 1 for TOPRIGHT, RIGHT and BOTTOMRIGHT, and 0.5 for the rest.
        switch (position)
        {
            case PluginProps.AdUserPos.TOPLEFT:
                if (resizeHeight)
                {
                    rectTr.pivot = new Vector2(rectTr.pivot.x, 1);
                    rectTr.anchorMin = new Vector2(rectTr.anchorMin.x, 1);
                    rectTr.anchorMax = new Vector2(rectTr.anchorMax.x, 1);
                }
                if (resizeWidth)
                {
                    rectTr.pivot = new Vector2(0, rectTr.pivot.y);
                    rectTr.anchorMin = new Vector2(0, rectTr.anchorMin.y);
                    rectTr.anchorMax = new Vector2(0, rectTr.anchorMax.y);
                }
                break;
            case PluginProps.AdUserPos.TOP:
                if (resizeHeight)
                {
                    rectTr.pivot = new Vector2(rectTr.pivot.x, 1);
                    rectTr.anchorMin = new Vector2(rectTr.anchorMin.x, 1);
                    rectTr.anchorMax = new Vector2(rectTr.anchorMax.x, 1);
                }
                if (resizeWidth)
                {
                    rectTr.pivot = new Vector2(0.5f, rectTr.pivot.y);
                    rectTr.anchorMin = new Vector2(0.5f, rectTr.anchorMin.y);
                    rectTr.anchorMax = new Vector2(0.5f, rectTr.anchorMax.y);
                }
                break;
            case PluginProps.AdUserPos.TOPRIGHT:
                if (resizeHeight)
                {
                    rectTr.pivot = new Vector2(rectTr.pivot.x, 1);
                    rectTr.anchorMin = new Vector2(rectTr.anchorMin.x, 1);
                    rectTr.anchorMax = new Vector2(rectTr.anchorMax.x, 1);
                }
                if (resizeWidth)
                {
                    rectTr.pivot = new Vector2(1, rectTr.pivot.y);
                    rectTr.anchorMin = new Vector2(1, rectTr.anchorMin.y);
                    rectTr.anchorMax = new Vector2(1, rectTr.anchorMax.y);
                }
                break;
            case PluginProps.AdUserPos.LEFT:
                if (resizeHeight)
                {
                    rectTr.pivot = new Vector2(rectTr.pivot.x, 0.5f);
                    rectTr.anchorMin = new Vector2(rectTr.anchorMin.x, 0.5f);
                    rectTr.anchorMax = new Vector2(rectTr.anchorMax.x, 0.5f);
                }
                if (resizeWidth)
                {
                    rectTr.pivot = new Vector2(0.5f, rectTr.pivot.y);
                    rectTr.anchorMin = new Vector2(0.5f, rectTr.anchorMin.y);
                    rectTr.anchorMax = new Vector2(0.5f, rectTr.anchorMax.y);
                }
                break;
            case PluginProps.AdUserPos.CENTER:
                if (resizeHeight)
                {
                    rectTr.pivot = new Vector2(rectTr.pivot.x, 0.5f);
                    rectTr.anchorMin = new Vector2(rectTr.anchorMin.x, 0.5f);
                    rectTr.anchorMax = new Vector2(rectTr.anchorMax.x, 0.5f);
                }
                if (resizeWidth)
                {
                    rectTr.pivot = new Vector2(0.5f, rectTr.pivot.y);
                    rectTr.anchorMin = new Vector2(0.5f, rectTr.anchorMin.y);
                    rectTr.anchorMax = new Vector2(0.5f, rectTr.anchorMax.y);
                }
                break;
            case PluginProps.AdUserPos.RIGHT:
                if (resizeHeight)
                {
                    rectTr.pivot = new Vector2(rectTr.pivot.x, 0.5f);
                    rectTr.anchorMin = new Vector2(rectTr.anchorMin.x, 0.5f);
                    rectTr.anchorMax = new Vector2(rectTr.anchorMax.x, 0.5f);
                }
                if (resizeWidth)
                {
                    rectTr.pivot = new Vector2(1, rectTr.pivot.y);
                    rectTr.anchorMin = new Vector2(1, rectTr.anchorMin.y);
                    rectTr.anchorMax = new Vector2(1, rectTr.anchorMax.y);
                }
                break;
            case PluginProps.AdUserPos.BOTTOMLEFT:
                if (resizeHeight)
                {
                    rectTr.pivot = new Vector2(rectTr.pivot.x, 0);
                    rectTr.anchorMin = new Vector2(rectTr.anchorMin.x, 0);
                    rectTr.anchorMax = new Vector2(rectTr.anchorMax.x, 0);
                }
                if (resizeWidth)
                {
                    rectTr.pivot = new Vector2(0, rectTr.pivot.y);
                    rectTr.anchorMin = new Vector2(0, rectTr.anchorMin.y);
                    rectTr.anchorMax = new Vector2(0, rectTr.anchorMax.y);
                }
                break;
            case PluginProps.AdUserPos.BOTTOM:
                if (resizeHeight)
                {
                    rectTr.pivot = new Vector2(rectTr.pivot.x, 0);
                    rectTr.anchorMin = new Vector2(rectTr.anchorMin.x, 0);
                    rectTr.anchorMax = new Vector2(rectTr.anchorMax.x, 0);
                }
                if (resizeWidth)
                {
                    rectTr.pivot = new Vector2(0.5f, rectTr.pivot.y);
                    rectTr.anchorMin = new Vector2(0.5f, rectTr.anchorMin.y);
                    rectTr.anchorMax = new Vector2(0.5f, rectTr.anchorMax.y);
                }
                break;
            case PluginProps.AdUserPos.BOTTOMRIGHT:
                if (resizeHeight)
                {
                    rectTr.pivot = new Vector2(rectTr.pivot.x, 0);
                    rectTr.anchorMin = new Vector2(rectTr.anchorMin.x, 0);
                    rectTr.anchorMax = new Vector2(rectTr.anchorMax.x, 0);
                }
                if (resizeWidth)
                {
                    rectTr.pivot = new Vector2(1, rectTr.pivot.y);
                    rectTr.anchorMin = new Vector2(1, rectTr.anchorMin.y);
                    rectTr.anchorMax = new Vector2(1, rectTr.anchorMax.y);
                }
                break;
        }

        // Zeroing the offset puts the pivot exactly on the anchor point, so the rect sits flush at
        // the chosen edge or centre.
        rectTr.anchoredPosition = Vector2.zero;
    }
}
