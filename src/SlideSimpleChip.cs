/*
 * Subclass of SimpleChip that adds no members or behaviour of its own.
 */
using UnityEngine;

public class SlideSimpleChip : SimpleChip
{
}
