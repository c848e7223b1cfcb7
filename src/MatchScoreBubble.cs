/*
 * A ScoreBubble subclass that declares no members of its own.
 */
using UnityEngine;

public class MatchScoreBubble : ScoreBubble {

}
