/*
 * A BoosterShake subclass that declares no members of its own.
 */
using UnityEngine;

public class MatchBoosterShake : BoosterShake {

}
