/*
 * Makes this component the shared ControlAssistant.main once base Awake has run.
 */
using UnityEngine;

public class Match2ControlAssistant : ControlAssistant 
{

	override protected void Awake(){
		base.Awake ();
		ControlAssistant.main = this;
	}

}
