/*
 * An UnbreakableBlock subclass that declares no members of its own.
 */
using UnityEngine;

public class MatchUnbreakableBlock : UnbreakableBlock {

}
