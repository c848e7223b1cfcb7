/*
 * Sets FieldAssistant.main to this after base Awake; the last assistant to wake wins.
 */
using UnityEngine;

public class MatchFieldAssistant : FieldAssistant {

	override protected void Awake(){
		base.Awake ();

		FieldAssistant.main = this;
	}

}
