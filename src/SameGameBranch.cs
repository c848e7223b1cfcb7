/*
 * Subclass of Branch that adds no members or behaviour of its own.
 */
using UnityEngine;

public class SameGameBranch : Branch
{
}
