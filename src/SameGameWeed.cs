/*
 * Subclass of Weed that adds no members or behaviour of its own.
 */
using UnityEngine;

public class SameGameWeed : Weed
{
}
