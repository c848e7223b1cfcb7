using System.Collections;
using UnityEngine;

// A sugar drop: no colour, never matches nor breaks; it is collected when it comes to rest on the bottom of the board.
[RequireComponent(typeof(Chip))]
public abstract class SugarChip : MonoBehaviour
{
	protected Chip chip;

	protected virtual void Awake()
	{
		chip = GetComponent<Chip>();
		chip.chipType = "SugarChip";
		chip.id = -1;
	}

	protected virtual void Update()
	{
		if (chip.destroing || !chip.parentSlot || !SessionAssistant.main || !SessionAssistant.main.isPlaying)
		{
			return;
		}
		if (chip.transform.localPosition == Vector3.zero && AtBottom())
		{
			chip.DestroyChip();
		}
	}

	bool AtBottom()
	{
		Slot slot = chip.parentSlot.slot;
		return !FieldAssistant.main.GetSlot(slot.x, slot.y + 1);
	}

	protected virtual IEnumerator DestroyChipFunction()
	{
		if (!chip.parentSlot || !AtBottom())
		{
			chip.destroing = false;
			yield break;
		}
		chip.matching = true;
		AudioAssistant.Shot("SugarDrop");
		chip.Plop();
		chip.ParentRemove();
		float t = 0f;
		while (t < 0.4f)
		{
			t += Time.deltaTime;
			transform.position += Vector3.down * Time.deltaTime * 4f;
			yield return 0;
		}
		chip.matching = false;
		Destroy(gameObject);
	}
}
