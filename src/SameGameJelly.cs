/*
 * Subclass of Jelly that adds no members or behaviour of its own.
 */
using UnityEngine;

public class SameGameJelly : Jelly
{
}
