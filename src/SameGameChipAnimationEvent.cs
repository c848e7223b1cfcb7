/*
 * Adds nothing to ChipAnimationEvent; it only gives the behaviour a same-game type name.
 */
using UnityEngine;

public class SameGameChipAnimationEvent: ChipAnimationEvent
{
}
