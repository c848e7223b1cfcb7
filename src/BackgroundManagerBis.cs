/*
 * Shows a background picked by index from an assigned sprite array on this object's UI Image.
 * Instance is set only in Awake.
 */
using UnityEngine;
using Cloud;

using UnityEngine.UI;

public class BackgroundManagerBis : MonoBehaviour {

	public Sprite[] BGs ;
	

	private static BackgroundManagerBis instance = null;
    public static BackgroundManagerBis Instance
    {
		get {  
			return instance;
		}
    }

	void Awake() {
		if(instance != null && instance != this) {
			Destroy(this);
			Destroy(this.gameObject);
		} else {
			instance = this;
		}
	}

	public void setBackground(int BackgroundID)
	{
		if ( BGs.Length <= 0 )
		{
			Debug.LogError ( "MANQUE LES BACKGROUNDS !!!" );
			return;
		}
		// An out-of-range ID falls back to the first sprite. For example, ID 7 with five sprites
		// shows BGs[0].
		if ( BackgroundID >= 0 && BackgroundID < BGs.Length )
		{
			this.GetComponent<Image>().sprite	 = BGs[BackgroundID];
		}
		else if ( BGs[0] != null )
		{
			this.GetComponent<Image>().sprite	 = BGs[0];
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
