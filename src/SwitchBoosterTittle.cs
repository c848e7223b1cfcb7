/*
 * Localizes the switch booster's title at start, using separate keys for link games (uppercased)
 * and match games. Other game types keep the text unchanged.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class SwitchBoosterTittle : MonoBehaviour
{
	public Text title;
	// Use this for initialization
	void Start ()
	{
		if (GameTypeManager.Instance.isLinkGame ())
			title.text = TextManager.translate ["res_switchTittleLink"].ToUpper ();
		else if (GameTypeManager.Instance.isMatchGame ())
			title.text = TextManager.translate ["res_SwitchTittleMatch"];

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
