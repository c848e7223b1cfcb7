/*
 * SlotGenerator subclass for the link game with an empty constructor and no additions.
 */
using UnityEngine;

[RequireComponent(typeof(Slot))]
[RequireComponent(typeof(SlotForChip))]
public class LinkSlotGenerator : SlotGenerator
{

    public LinkSlotGenerator()
    {
       
    }
}
