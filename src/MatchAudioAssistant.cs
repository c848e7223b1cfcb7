/*
 * Keeps one AudioAssistant: later duplicates destroy themselves before base Awake, and a
 * root-level instance survives scene loads.
 */
using UnityEngine;

public class MatchAudioAssistant : AudioAssistant {
	
	override protected void Awake(){
		if (AudioAssistant.main != null && AudioAssistant.main != this)
		{
			Destroy(this.gameObject);
			Destroy(this);
			return;
		}
		AudioAssistant.main = this;
		
		if (!transform.parent){
			DontDestroyOnLoad (gameObject);
		}
		
		base.Awake ();
	}
}
