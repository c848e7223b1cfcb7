/// <summary>
/// Inherits all behaviour from SimpleBomb without adding any members.
/// </summary>
public class SameGameSimpleBomb: SimpleBomb
{
}
