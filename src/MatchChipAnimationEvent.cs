/*
 * A ChipAnimationEvent subclass that declares no members of its own.
 */
using UnityEngine;

public class MatchChipAnimationEvent : ChipAnimationEvent {

}
