/*
 * Turns mouse input into same-game moves and drives the tutorial hint. A press records the chip
 * under the cursor, and a release over the same chip calls EndMove, which builds and applies a
 * SameGameMove and spends a move. While a tutorial move is set, only its chips can be pressed, and
 * once it is played the next hint is scheduled through nextTutoStep.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SameGameControlAssistant: ControlAssistant
{
	public static SameGameControlAssistant mainSame
	{
		get { return (SameGameControlAssistant)main; }
	}
	
	#region implemented abstract members of ControlAssistant
	bool tutoCanceled;
	protected override void DecktopUpdate()
	{
		if((SessionAssistant.main.isBurningEndLevel || (!pressedChip && !SessionAssistant.main.CanIWait()))
			
			
			
			
			)
		{
			return;
		}
		
		if(!waitingforbonustap && Input.GetMouseButtonDown(0))
		{
			Vector2 cursorPos = controlCamera.ScreenPointToRay(Input.mousePosition).origin;
			hit = Physics2D.Raycast(cursorPos,Vector2.zero);
			if(!hit.transform)
				return;
			pressedChip = hit.transform.GetComponent<Chip>();
			pressPoint = Input.mousePosition;
			
			// Chips with id -1 cannot start a move, and during a tutorial any chip outside the
			// hinted group is refused.
			if(pressedChip != null && pressedChip.id == -1) pressedChip = null;
			
			if(pressedChip == null || pressedChip.parentSlot == null || pressedChip.parentSlot.slot == null || (SameGameSessionAssistant.mainSame.tutorialSameMove != null && !SameGameSessionAssistant.mainSame.tutorialSameMove.flashed.Contains(pressedChip.parentSlot.slot.GetChip())))
			{
				pressedChip = null;
			}
		}
		if(Input.GetMouseButtonUp(0) && pressedChip != null)
		{
			hit = Physics2D.Raycast((Vector2)(controlCamera.ScreenPointToRay(Input.mousePosition).origin),Vector2.zero);
			Chip chip = hit.transform ? hit.transform.GetComponent<Chip>() : null;
			// A release over another chip or over empty space applies no move, and pressedChip is
			// left set until the next press.
			if(pressedChip == chip)
			{
				EndMove();
			}
		}
	}
	public void EndMove()
	{		
		if(pressedChip != null && pressedChip.parentSlot && pressedChip.parentSlot.slot)
		{
			int x = pressedChip.parentSlot.slot.x;
			int y = pressedChip.parentSlot.slot.y;
			
			SameGameSessionAssistant.SameGameMove move = new SameGameSessionAssistant.SameGameMove(x,y);
			SessionAssistant.main.canPlayBounce = true;
			
			// A rejected tap spends no move and changes no counters.
			if(!move.valid || (SameGameSessionAssistant.mainSame.tutorialSameMove != null && !SameGameSessionAssistant.mainSame.tutorialSameMove.flashed.Contains(pressedChip)))
			{
				SessionAssistant.main.canPlayBounce = true;
			}
			else
			{
				SessionAssistant.main.EventCounter();
				SessionAssistant.main.movesCount--;
				SessionAssistant.main.swapEvent++;
				SessionAssistant.main.firstChipGeneration = false;
				move.apply();
				if(SameGameSessionAssistant.mainSame.tutorialSameMove != null)
				{
					SameGameSessionAssistant.mainSame.UnblockAll();
					TutorialManager.Instance.tutoHand.gameObject.SetActive(false);
					// The next hint waits 0.5 seconds; StopMatchTutorial cancels this pending
					// call.
					base.Invoke("nextTutoStep", 0.5f);
				}
				SameGameSessionAssistant.mainSame.tutorialSameMove = null;
			}
			pressedChip = null;
		}
	}
	#endregion
	
	#region implemented abstract members of ControlAssistant
	public override void StopMatchTutorial()
	{
		SameGameSessionAssistant.mainSame.tutorialSameMove = null;
		TutorialManager.Instance.tutoHand.gameObject.SetActive(false);
		// tutoCanceled makes an nextTutoStepC that is already running exit once its tutorial move
		// lookup returns.
		tutoCanceled = true;
		base.CancelInvoke("nextTutoStep");
	}
	#endregion
	
	#region implemented abstract members of ControlAssistant
	public override void nextTutoStep ()
	{
		tutoCanceled = false;
		StartCoroutine(nextTutoStepC ());
	}
	IEnumerator nextTutoStepC()
	{
		// No hint is shown from level 2 on once at least two moves have been spent. Otherwise the
		// loop waits a frame, then waits until matching and waiting are both allowed, and stops
		// when the target is reached or the level is burning out. It repeats until a tutorial move
		// is found and leaves only that move's chips unblocked.
		if (LevelProfile.main.level >= 2 && LevelProfile.main.moveCount - SessionAssistant.main.movesCount >= 2)
			yield break;
		for (;;) {
			yield return 1;
			yield return StartCoroutine (Utils.WaitFor (delegate() {
				return SessionAssistant.main.CanIMatch () && SessionAssistant.main.CanIWait ();
			}, 1));
			if (SessionAssistant.main.reachedTheTarget)
				yield break;
			if (SessionAssistant.main.isBurningEndLevel)
				yield break;
			SameGameSessionAssistant.SameGameMove move = SameGameSessionAssistant.mainSame.GetTutorialMoveSame ();
			if (tutoCanceled)
				yield break;
			if (move != null) {
				SameGameSessionAssistant.mainSame.BlockAllButMove (move);
				yield break;
			}
		}
	}
	#endregion
}
