using UnityEngine;

// A branch holding the chip of its slot: the chip cannot move, and crushing it breaks the branch instead.
// Shaken by an impulse, it springs back to its slot.
public abstract class Branch : Block
{
	public SlotForChip parentSlot;
	public Vector3 impulse;
	public Vector3 impulsParent = new Vector3(0f, 0f, -1f);
	public bool move;

	protected override string kind
	{
		get
		{
			return "Branch";
		}
	}

	public override void Initialize(Slot s, int startLevel)
	{
		base.Initialize(s, startLevel);
		parentSlot = s.GetSlotForChip();
	}

	protected virtual void Update()
	{
		if (impulse == Vector3.zero)
		{
			return;
		}
		if (impulsParent.z == -1f)
		{
			if (!parentSlot)
			{
				impulse = Vector3.zero;
				return;
			}
			move = true;
			impulsParent = parentSlot.transform.position;
		}
		transform.position += impulse * Time.deltaTime;
		transform.position += (impulsParent - transform.position) * Time.deltaTime;
		impulse -= impulse * Time.deltaTime;
		impulse -= transform.position - impulsParent;
		impulse = impulse * Mathf.Max(0f, 1f - 6f * Time.deltaTime);
		if ((transform.position - impulsParent).magnitude < 2f * Time.deltaTime && impulse.magnitude < 2f)
		{
			impulse = Vector3.zero;
			transform.position = impulsParent;
			impulsParent.z = -1f;
			move = false;
		}
	}
}
