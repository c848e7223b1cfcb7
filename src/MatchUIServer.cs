/*
 * Makes this component the shared UIServer.main after base Awake completes.
 */
using UnityEngine;

public class MatchUIServer : UIServer {

	override protected void Awake(){
		base.Awake ();

		UIServer.main = this;
	}

}
