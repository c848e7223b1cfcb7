/*
 * Subclass of SlotTeleport that adds no members or behaviour of its own.
 */
using UnityEngine;

public class SameGameSlotTeleport : SlotTeleport
{
}
