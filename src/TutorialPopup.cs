/*
 * Single-instance popup that shows tutorial text in upper case; duplicate instances destroy
 * themselves in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialPopup : MonoBehaviour
{
private static TutorialPopup instance;	

public static TutorialPopup Instance {
	get {
		return instance;
	}
}
	
public Text message;

/// <summary>
/// Private, so no other code can create it with new.
/// </summary>
private TutorialPopup()
{
}

void Awake()
{
	if (instance != null && instance != this) 
	{
		Destroy(this.gameObject);
		Destroy(this);
		return;
	}
	else 
	{
		instance = this;
	}	
}

public void SetText(string str){
	message.text = str.ToUpper ();
}
}
