/// <summary>
/// Inherits all behaviour from StoneChip without adding any members.
/// </summary>
public class SameGameStoneChip: StoneChip
{
}
