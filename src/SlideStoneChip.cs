/*
 * Subclass of StoneChip that adds no members or behaviour of its own.
 */
using UnityEngine;

public class SlideStoneChip : StoneChip
{
}
