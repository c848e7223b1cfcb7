/*
 * Subclass of Slot that adds no members or behaviour of its own.
 */
using UnityEngine;

public class SameGameSlot : Slot
{
}
