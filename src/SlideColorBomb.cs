/*
 * Subclass of ColorBomb that adds no members or behaviour of its own.
 */
using UnityEngine;

public class SlideColorBomb : ColorBomb
{
}
