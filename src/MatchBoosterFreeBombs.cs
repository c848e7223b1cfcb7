/*
 * A BoosterFreeBombs subclass with no members; it requires a BoosterButton on its object.
 */
using UnityEngine;

[RequireComponent (typeof (BoosterButton))]
public class MatchBoosterFreeBombs : BoosterFreeBombs {

}
