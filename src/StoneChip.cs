using System.Collections;
using UnityEngine;

// A stone: a chip of no colour that never matches; it breaks when a line is crushed next to it or a bomb reaches it.
[RequireComponent(typeof(Chip))]
public abstract class StoneChip : MonoBehaviour
{
	protected Chip chip;
	protected int birth;

	protected virtual void Awake()
	{
		chip = GetComponent<Chip>();
		chip.chipType = "SimpleChip";
		chip.id = -1;
		birth = SessionAssistant.main.eventCount;
	}

	protected virtual IEnumerator DestroyChipFunction()
	{
		if (birth == SessionAssistant.main.eventCount)
		{
			chip.destroing = false;
			yield break;
		}
		chip.matching = true;
		AudioAssistant.Shot("StoneCrush");
		chip.Plop();
		chip.ParentRemove();
		yield return StartCoroutine(chip.Shrink(0.25f));
		chip.matching = false;
		Destroy(gameObject);
	}
}
