/*
 * Makes this component the shared FieldAssistant.main once base Awake has run.
 */
using UnityEngine;


public class Match2FieldAssistant : FieldAssistant {

	override protected void Awake(){
		base.Awake ();

		FieldAssistant.main = this;
	}
}
