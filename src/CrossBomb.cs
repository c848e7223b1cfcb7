/*
 * Runs a cross bomb's blast as a coroutine. After a short delay it crushes every other cell of its
 * row and column through FieldAssistant, then shrinks and removes itself. If the request comes in
 * the same session event in which the bomb was made, the bomb is not set off.
 */
using System.Collections;
using UnityEngine;

// A bomb of a colour: crushes its whole row and column.
[RequireComponent(typeof(Chip))]
public abstract class CrossBomb : MonoBehaviour
{
	protected Chip chip;
	protected int birth;

	protected virtual void Awake()
	{
		chip = GetComponent<Chip>();
		chip.chipType = "CrossBomb";
		// Event number at creation. DestroyChipFunction compares the current event against it, so
		// a bomb made during an event is not set off by that same event.
		birth = SessionAssistant.main.eventCount;
		AudioAssistant.Shot("CreateCrossBomb");
	}

	protected virtual IEnumerator DestroyChipFunction()
	{
		// The bomb was asked to go off in its birth event, so the request is dropped by clearing
		// destroing and the bomb stays on the board.
		if (birth == SessionAssistant.main.eventCount)
		{
			chip.destroing = false;
			yield break;
		}
		chip.matching = true;
		AudioAssistant.Shot("CrossBombCrush");
		// The cell is read before ParentRemove detaches the chip from its slot, because parentSlot
		// can no longer give it afterwards.
		int sx = chip.parentSlot.slot.x;
		int sy = chip.parentSlot.slot.y;
		chip.Plop();
		chip.ParentRemove();
		yield return new WaitForSeconds(0.1f);
		FieldAssistant.main.JellyCrush(sx, sy);
		int width = FieldAssistant.main.field.width;
		int height = FieldAssistant.main.field.height;
		for (int x = 0; x < width; x++)
		{
			if (x != sx)
			{
				FieldAssistant.main.CrushCell(x, sy, 2);
			}
		}
		for (int y = 0; y < height; y++)
		{
			if (y != sy)
			{
				FieldAssistant.main.CrushCell(sx, y, 2);
			}
		}
		FieldAssistant.main.BombEffect(transform.position);
		AnimationAssistant.main.Explode(transform.position, 5, 10);
		yield return StartCoroutine(chip.Shrink(0.2f));
		chip.matching = false;
		Destroy(gameObject);
	}
}
