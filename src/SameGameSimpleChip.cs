/// <summary>
/// Inherits all behaviour from SimpleChip without adding any members.
/// </summary>
public class SameGameSimpleChip: SimpleChip
{
}
