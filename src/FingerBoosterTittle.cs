/*
 * Localizes the finger booster's title at start: uppercase in link games, as written in match
 * games, untouched in any other game type.
 */
using UnityEngine;
using UnityEngine.UI;

public class FingerBoosterTittle : MonoBehaviour {

	public Text title;
	// Use this for initialization
	void Start () {
		
			if (GameTypeManager.Instance.isLinkGame ())
				title.text = TextManager.translate ["res_fingerTittleMatch"].ToUpper ();
			else if (GameTypeManager.Instance.isMatchGame ())
				title.text = TextManager.translate ["res_fingerTittleMatch"];
		
	}

	// Update is called once per frame
	void Update () {

	}
}
