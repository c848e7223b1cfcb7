/*
 * Makes this component the shared BerryStoreAssistant.main after base Awake completes.
 */
using UnityEngine;

public class MatchBerryStoreAssistant : BerryStoreAssistant {

	override protected void Awake(){
		base.Awake ();

		BerryStoreAssistant.main = this;
	}

}
