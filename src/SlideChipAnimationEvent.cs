/*
 * Subclass of ChipAnimationEvent that adds no members or behaviour of its own.
 */
using UnityEngine;

public class SlideChipAnimationEvent : ChipAnimationEvent
{
}
