using UnityEngine;

// A branch holding the chip of its slot: the chip cannot move, and crushing it breaks the branch instead.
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
	}
}
