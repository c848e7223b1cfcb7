/*
 * A BoosterFinger subclass that declares no members of its own.
 */
using UnityEngine;

public class MatchBoosterFinger : BoosterFinger {

}
