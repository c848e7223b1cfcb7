/*
 * A BoosterButton subclass with no members; Unity keeps a Button component alongside it.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(Button))]
public class MatchBoosterButton : BoosterButton {

}
