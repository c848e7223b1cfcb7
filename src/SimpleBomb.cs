/*
 * Wakes by tagging its chip and noting the event count. When destroyed, it removes its chip,
 * crushes the jelly under it and each other cell of its square, and plays the effects. It then
 * shrinks and destroys itself.
 */
using System.Collections;
using UnityEngine;

// A bomb of a colour: crushes the 3x3 square around it.
[RequireComponent(typeof(Chip))]
public abstract class SimpleBomb : MonoBehaviour
{
	protected Chip chip;
	protected int birth;

	protected virtual void Awake()
	{
		chip = GetComponent<Chip>();
		chip.chipType = "SimpleBomb";
		birth = SessionAssistant.main.eventCount;
		AudioAssistant.Shot("CreateBomb");
	}

	protected virtual IEnumerator DestroyChipFunction()
	{
		// A bomb born in the current event is not destroyed yet: destroing is cleared and the
		// coroutine ends.
		if (birth == SessionAssistant.main.eventCount)
		{
			chip.destroing = false;
			yield break;
		}
		chip.matching = true;
		AudioAssistant.Shot("BombCrush");
		// Coordinates are read while the chip still sits in its slot, ahead of ParentRemove.
		int sx = chip.parentSlot.slot.x;
		int sy = chip.parentSlot.slot.y;
		chip.Plop();
		chip.ParentRemove();
		yield return new WaitForSeconds(0.1f);
		FieldAssistant.main.JellyCrush(sx, sy);
		for (int x = sx - 1; x <= sx + 1; x++)
		{
			for (int y = sy - 1; y <= sy + 1; y++)
			{
				// The centre is skipped by CrushCell; it got JellyCrush instead.
				if (x != sx || y != sy)
				{
					FieldAssistant.main.CrushCell(x, y, 2);
				}
			}
		}
		FieldAssistant.main.BombEffect(transform.position);
		AnimationAssistant.main.Explode(transform.position, 3, 7);
		yield return StartCoroutine(chip.Shrink(0.2f));
		chip.matching = false;
		Destroy(gameObject);
	}
}
