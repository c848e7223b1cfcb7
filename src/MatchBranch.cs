/*
 * A Branch subclass that declares no members of its own.
 */
using UnityEngine;

public class MatchBranch : Branch {

}
