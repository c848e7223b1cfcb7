/*
 * Inherits all behaviour from SugarChip without adding any members.
 */
using UnityEngine;

public class SameGameSugarChip: SugarChip
{
}
