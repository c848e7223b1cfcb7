/*
 * A Slot subclass that declares no members of its own.
 */
using UnityEngine;

public class MatchSlot : Slot {

}
