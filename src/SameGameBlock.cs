/*
 * Subclass of Block that adds no members or behaviour of its own.
 */
using UnityEngine;

public class SameGameBlock : Block
{
}
