using UnityEngine;

// Drops a new chip of a random colour into its slot whenever the slot is empty.
public abstract class SlotGenerator : MonoBehaviour
{
	Slot slot;

	protected virtual void Update()
	{
		if (!slot)
		{
			slot = GetComponent<Slot>();
		}
		if (!FieldAssistant.main || FieldAssistant.main.field == null || !slot.IsFree())
		{
			return;
		}
		Vector3 position = transform.position + Vector3.up * FieldAssistant.main.slotOffset * transform.lossyScale.y;
		FieldAssistant.main.GetNewSimpleChip(slot.x, slot.y, position, Random.Range(0, FieldAssistant.main.field.chipCount));
	}
}
