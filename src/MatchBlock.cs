/*
 * A Block subclass that declares no members of its own.
 */
using UnityEngine;

public class MatchBlock : Block {

}
