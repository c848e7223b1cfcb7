/*
 * A BoosterList subclass with no members; it requires a GridLayoutGroup on its object.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(GridLayoutGroup))]
public class MatchBoosterList : BoosterList {

}
