/*
 * On wake it notes the event count; destruction plays a sound, plops and detaches the chip,
 * shrinks it over 0.2 seconds and destroys it.
 */
using System.Collections;
using UnityEngine;

// A plain coloured chip: crushed with a plop.
[RequireComponent(typeof(Chip))]
public abstract class SimpleChip : MonoBehaviour
{
	protected Chip chip;
	protected int birth;

	protected virtual void Awake()
	{
		chip = GetComponent<Chip>();
		chip.chipType = "SimpleChip";
		birth = SessionAssistant.main.eventCount;
	}

	protected virtual IEnumerator DestroyChipFunction()
	{
		// A chip made in the current event is kept: destroing is cleared.
		if (birth == SessionAssistant.main.eventCount)
		{
			chip.destroing = false;
			yield break;
		}
		chip.matching = true;
		AudioAssistant.Shot("ChipCrush");
		chip.Plop();
		chip.ParentRemove();
		yield return StartCoroutine(chip.Shrink(0.2f));
		chip.matching = false;
		Destroy(gameObject);
	}
}
