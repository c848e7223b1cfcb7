/*
 * Shows one of four assigned background sprites on this object's UI Image, chosen by an enum
 * value, and offers one shared instance.
 */
using UnityEngine;
using Cloud;

using UnityEngine.UI;

public class BackgroundManager : MonoBehaviour {

	public Sprite BGDay ;
	public Sprite BGNoon ;
	public Sprite BGRain;
	public Sprite BGSnow;

	public enum enumBackgroundType
	{
		Day ,
		Noon ,
		Rain,
		Snow
	}

	private static BackgroundManager instance = null;
    public static BackgroundManager Instance
    {
        get { 
			if(instance == null)
			{
				// The lazy scene lookup lets callers reach the manager before its Awake has run.
				// If no active manager exists, it yields null.
				instance = FindObjectOfType<BackgroundManager>();
			}

			return instance;  
		}
    }

	void Awake() {
		// A second manager destroys itself and its object, so Instance keeps pointing at the first
		// one.
		if(instance != null && instance != this) {
			Destroy(this);
			Destroy(this.gameObject);
		} else {
			instance = this;
		}
	}

	public void setBackground(enumBackgroundType BackgroundType)
	{
		switch (BackgroundType)
		{
		case enumBackgroundType.Day:
			this.GetComponent<Image>().sprite	 = BGDay;
			break;
		case enumBackgroundType.Noon:
			this.GetComponent<Image>().sprite = BGNoon;
			break;
		case enumBackgroundType.Rain:
			this.GetComponent<Image>().sprite = BGRain;
			break;
		case enumBackgroundType.Snow:
			this.GetComponent<Image>().sprite = BGSnow;
			break;
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
