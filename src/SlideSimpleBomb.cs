/*
 * Subclass of SimpleBomb that adds no members or behaviour of its own.
 */
using UnityEngine;

public class SlideSimpleBomb : SimpleBomb
{
}
