/*
 * Makes this component the shared ContentAssistant.main after base Awake completes.
 */
using UnityEngine;

public class MatchContentAssistant : ContentAssistant {

	override protected void Awake(){
		base.Awake ();

		ContentAssistant.main = this;
	}

}
