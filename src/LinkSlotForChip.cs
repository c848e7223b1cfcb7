/*
 * This chip holder runs the base SetChip first. While a tutorial is active, it then sets the
 * placed chip's sprite to opaque white.
 */
using UnityEngine;

[RequireComponent(typeof(Slot))]
public class LinkSlotForChip : SlotForChip
{
    public GameObject bombSlot;
    public GameObject bombSlotWhite;

    public override void SetChip(Chip c)
    {
        base.SetChip(c);

        if (TutorialManager.Instance.HasTuto())
        {
            c.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
        }
    }


}
