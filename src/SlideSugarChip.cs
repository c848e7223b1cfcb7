/*
 * Subclass of SugarChip that adds no members or behaviour of its own.
 */
using UnityEngine;

public class SlideSugarChip : SugarChip
{
}
