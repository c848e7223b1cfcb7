/*
 * Subclass of Wall that adds no members or behaviour of its own.
 */
using UnityEngine;

public class SameGameWall : Wall
{
}
