/*
 * A CrossBomb subclass with no members; it requires a Chip component on its object.
 */
using UnityEngine;

[RequireComponent (typeof (Chip))]
public class MatchCrossBomb : CrossBomb {

}
