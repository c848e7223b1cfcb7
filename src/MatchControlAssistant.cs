/*
 * Sets ControlAssistant.main to this after base Awake; the last assistant to wake wins.
 */
using UnityEngine;

public class MatchControlAssistant : ControlAssistant {

	override protected void Awake(){
		base.Awake ();

		ControlAssistant.main = this;
	}

}
