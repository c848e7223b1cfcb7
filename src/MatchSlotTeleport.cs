/*
 * A SlotTeleport subclass that declares no members of its own.
 */
using UnityEngine;

public class MatchSlotTeleport : SlotTeleport
{

}
