/*
 * Makes this component the shared AnimationAssistant.main after base Awake completes.
 */
using UnityEngine;

public class MatchAnimationAssistant : AnimationAssistant {

	override protected void Awake(){
		base.Awake ();

		AnimationAssistant.main = this;
	}

}
