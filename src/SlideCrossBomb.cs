/*
 * Subclass of CrossBomb that adds no members or behaviour of its own.
 */
using UnityEngine;

public class SlideCrossBomb : CrossBomb
{
}
