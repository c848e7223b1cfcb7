/*
 * SlotTeleport subclass for the link game with an empty constructor and no additions.
 */
using UnityEngine;

public class LinkSlotTeleport : SlotTeleport
{

    public LinkSlotTeleport()
    {
    }
}
