/*
 * Turns pointer input into swaps or slides. Update works only while the session is playing and not
 * paused. DecktopUpdate records the chip under a press, then resolves a direction while dragging
 * (swap sessions) or on release (SlideSessionAssistant). It hands the move to
 * AnimationAssistant.SwapTwoItem or SlideSessionAssistant.TrySlide. CanControl gathers every
 * condition that blocks input. The match tutorial shows the first swap the session finds and dims
 * the other chips. While tutorialChipA is set only that pair's move is accepted; a completed move
 * clears it and schedules the next step half a second later.
 */
using System.Collections;
using UnityEngine;

public class ControlAssistant : MonoBehaviour
{
	public static ControlAssistant main;

	public Camera controlCamera;

	/// <summary>
	/// The last raycast result from GetChipFromTouch.
	/// </summary>
	public RaycastHit2D hit;

	/// <summary>
	/// Screen position of the press; DragVector measures from it.
	/// </summary>
	public Vector2 pressPoint;

	public Chip pressedChip;

	public bool waitingForShuffle;

	public bool waitingforbonustap;

	/// <summary>
	/// The tutorial stops once this many moves have been spent.
	/// </summary>
	public int tutorialMoves = 3;

	Chip tutorialChipA;
	Chip tutorialChipB;
	bool tutoCanceled;

	protected virtual void Awake()
	{
		main = this;
	}

	void Update()
	{
		SessionAssistant session = SessionAssistant.main;
		if (session == null || FieldAssistant.main == null)
		{
			return;
		}
		if (!session.isPlaying || session.IsPaused())
		{
			// Dropping the press keeps it from carrying over a pause.
			pressedChip = null;
			return;
		}
		DecktopUpdate();
	}

	Vector2 PointerPosition()
	{
		if (Input.touchCount > 0)
		{
			// The first touch is preferred; otherwise the mouse is used.
			return Input.GetTouch(0).position;
		}
		return Input.mousePosition;
	}

	public Chip GetChipFromTouch()
	{
		Vector2 cursorPos = controlCamera.ScreenPointToRay(PointerPosition()).origin;
		// A raycast with zero direction hits the collider lying under the point.
		hit = Physics2D.Raycast(cursorPos, Vector2.zero);
		if (!hit.transform)
		{
			return null;
		}
		return hit.transform.GetComponent<Chip>();
	}

	// Whether the player may swap now.
	protected bool CanControl()
	{
		SessionAssistant session = SessionAssistant.main;
		if (GameManager.Instance != null && !GameManager.Instance.canMoveChip)
		{
			return false;
		}
		if (!session.isPlaying || session.reachedTheTarget || session.isBurningEndLevel || session.inShuffleAnim || session.IsPaused())
		{
			return false;
		}
		if (waitingforbonustap || waitingForShuffle)
		{
			return false;
		}
		// Time-limited levels need time left; all others need moves left.
		if (LevelProfile.main.limitation == Limitation.Time ? session.timeLeft <= 0f : session.movesCount <= 0)
		{
			return false;
		}
		return session.CanIMatch() && session.CanIWait();
	}

	// Press on a chip and drag towards a neighbour to swap them.
	protected virtual void DecktopUpdate()
	{
		if (Input.GetMouseButtonDown(0))
		{
			pressedChip = null;
			if (CanControl())
			{
				Chip chip = GetChipFromTouch();
				if (SessionAssistant.CanSwap(chip))
				{
					pressedChip = chip;
					pressPoint = Input.mousePosition;
				}
			}
		}
		// Slide sessions act only on release, while swap sessions check each frame the button is
		// held and on release.
		if (pressedChip != null && SessionAssistant.main is SlideSessionAssistant)
		{
			if (Input.GetMouseButtonUp(0))
			{
				Slide();
			}
		}
		else if (pressedChip != null && (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)))
		{
			Drag();
		}
		if (Input.GetMouseButtonUp(0))
		{
			// Cleared after handling, so every press starts fresh.
			pressedChip = null;
		}
	}

	void Drag()
	{
		if (!SessionAssistant.CanSwap(pressedChip) || !CanControl())
		{
			pressedChip = null;
			return;
		}
		Vector2 drag = DragVector();
		Slot slot = pressedChip.parentSlot.slot;
		Slot best = null;
		float bestDot = 0f;
		float distance = 0f;
		foreach (Side side in System.Enum.GetValues(typeof(Side)))
		{
			Slot next = slot.IsWall(side) ? null : slot[side];
			if (!next)
			{
				continue;
			}
			Vector2 step = next.transform.position - slot.transform.position;
			float dot = Vector2.Dot(drag, step.normalized);
			if (dot > bestDot)
			{
				bestDot = dot;
				best = next;
				distance = step.magnitude;
			}
		}
		// Because bestDot starts at 0, sides pointing away are ignored. The drag must also reach
		// 40% of the step along that side: with cells 1 unit apart, 0.4 units.
		if (!best || bestDot < distance * 0.4f)
		{
			return;
		}
		Chip other = best.GetChip();
		if (!SessionAssistant.CanSwap(other))
		{
			pressedChip = null;
			return;
		}
		// During the tutorial only the shown pair may swap, in either order.
		if (tutorialChipA && !((pressedChip == tutorialChipA && other == tutorialChipB) || (pressedChip == tutorialChipB && other == tutorialChipA)))
		{
			pressedChip = null;
			return;
		}
		Chip chip = pressedChip;
		// Cleared before the swap so one drag makes a single swap.
		pressedChip = null;
		AnimationAssistant.main.SwapTwoItem(chip, other);
		if (tutorialChipA)
		{
			EndTutorialStep();
		}
	}

	Vector2 DragVector()
	{
		Vector3 from = controlCamera.ScreenToWorldPoint(new Vector3(pressPoint.x, pressPoint.y, 0f));
		Vector3 to = controlCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f));
		return to - from;
	}

	/// <summary>
	/// Returns the world vector of one cell along (dx, dy). If that neighbour is missing it uses
	/// the opposite neighbour's vector, and zero when both are missing, which then makes the
	/// projection 0.
	/// </summary>
	static Vector2 CellStep(Slot slot, int dx, int dy)
	{
		Field field = FieldAssistant.main.field;
		int nx = slot.x + dx;
		int ny = slot.y + dy;
		if (nx >= 0 && ny >= 0 && nx < field.width && ny < field.height && FieldAssistant.main.GetSlot(nx, ny))
		{
			return FieldAssistant.main.GetSlot(nx, ny).transform.position - slot.transform.position;
		}
		nx = slot.x - dx;
		ny = slot.y - dy;
		if (nx >= 0 && ny >= 0 && nx < field.width && ny < field.height && FieldAssistant.main.GetSlot(nx, ny))
		{
			return slot.transform.position - FieldAssistant.main.GetSlot(nx, ny).transform.position;
		}
		return Vector2.zero;
	}

	// Slide games: the drag slides the chip's line or column by whole cells (in the tutorial only the hand's slide).
	void Slide()
	{
		Chip chip = pressedChip;
		pressedChip = null;
		if (!SessionAssistant.CanSwap(chip) || !CanControl())
		{
			return;
		}
		Vector2 drag = DragVector();
		Slot slot = chip.parentSlot.slot;
		Vector2 stepX = CellStep(slot, 1, 0);
		Vector2 stepY = CellStep(slot, 0, 1);
		// The drag is measured in cells: 2.6 units along a step of length 1 gives sx = 2.6, which
		// rounds to a shift of 3.
		float sx = stepX.sqrMagnitude > 0f ? Vector2.Dot(drag, stepX) / stepX.sqrMagnitude : 0f;
		float sy = stepY.sqrMagnitude > 0f ? Vector2.Dot(drag, stepY) / stepY.sqrMagnitude : 0f;
		// Ties go to horizontal.
		bool horizontal = Mathf.Abs(sx) >= Mathf.Abs(sy);
		int shift = Mathf.RoundToInt(horizontal ? sx : sy);
		// During the tutorial only chip A may move, and only onto chip B's slot.
		if (tutorialChipA && (chip != tutorialChipA || FieldAssistant.main.GetSlot(slot.x + (horizontal ? shift : 0), slot.y + (horizontal ? 0 : shift)) != tutorialChipB.parentSlot.slot))
		{
			return;
		}
		if (shift != 0 && SlideSessionAssistant.mainSlide.TrySlide(chip, horizontal, shift) && tutorialChipA)
		{
			EndTutorialStep();
		}
	}

	void EndTutorialStep()
	{
		tutorialChipA = null;
		tutorialChipB = null;
		SessionAssistant.main.UnblockAll();
		if (TutorialManager.Instance != null && TutorialManager.Instance.tutoHand != null)
		{
			TutorialManager.Instance.tutoHand.gameObject.SetActive(false);
		}
		Invoke("nextTutoStep", 0.5f);
	}

	public virtual void StopMatchTutorial()
	{
		tutoCanceled = true;
		// This cancels a pending step; tutoCanceled also stops a running routine after its next
		// wait.
		CancelInvoke("nextTutoStep");
		if (tutorialChipA)
		{
			// Chips are unblocked only if a tutorial pair was being shown.
			SessionAssistant.main.UnblockAll();
		}
		tutorialChipA = null;
		tutorialChipB = null;
		if (TutorialManager.Instance != null && TutorialManager.Instance.tutoHand != null)
		{
			TutorialManager.Instance.tutoHand.gameObject.SetActive(false);
		}
	}

	// Match tutorial: the first moves show the hand on a swap and dim the other chips.
	public virtual void nextTutoStep()
	{
		tutoCanceled = false;
		// Restarting by name stops any earlier run first, so only one step routine is active.
		StopCoroutine("NextTutoStepRoutine");
		StartCoroutine("NextTutoStepRoutine");
	}

	IEnumerator NextTutoStepRoutine()
	{
		// With moveCount 20, movesCount 17 and tutorialMoves 3, three moves are spent and the
		// tutorial ends.
		if (LevelProfile.main.moveCount - SessionAssistant.main.movesCount >= tutorialMoves)
		{
			yield break;
		}
		while (true)
		{
			yield return 0;
			yield return StartCoroutine(Utils.WaitFor(delegate()
			{
				return SessionAssistant.main.CanIMatch() && SessionAssistant.main.CanIWait();
			}, 1));
			SessionAssistant session = SessionAssistant.main;
			if (tutoCanceled || session.reachedTheTarget || session.isBurningEndLevel || !session.isPlaying)
			{
				yield break;
			}
			System.Collections.Generic.List<Chip[]> swaps = session.FindSwaps();
			if (swaps.Count == 0)
			{
				// If no swap is available, the loop waits and looks again.
				continue;
			}
			tutorialChipA = swaps[0][0];
			tutorialChipB = swaps[0][1];
			foreach (Chip chip in FindObjectsOfType<Chip>())
			{
				SpriteRenderer sprite = chip.GetComponent<SpriteRenderer>();
				if (sprite)
				{
					// Chips outside the pair are dimmed to half grey.
					sprite.color = chip == tutorialChipA || chip == tutorialChipB ? Color.white : new Color(0.5f, 0.5f, 0.5f, 1f);
				}
			}
			session.EventCounter();
			if (TutorialManager.Instance != null && TutorialManager.Instance.tutoHand != null)
			{
				Slot a = tutorialChipA.parentSlot.slot;
				Slot b = tutorialChipB.parentSlot.slot;
				TutorialManager.Instance.StartMatchHandAnim(a.x, a.y, b.x, b.y);
			}
			yield break;
		}
	}
}
