/*
 * Overrides Awake only to run the base; it assigns no static main reference.
 */
using UnityEngine;

public class MatchSessionAssistant : SessionAssistant {

	override protected void Awake(){
		base.Awake ();
	}

}
