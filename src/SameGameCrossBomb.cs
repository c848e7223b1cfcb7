/// <summary>
/// Inherits all behaviour from CrossBomb without adding any members.
/// </summary>
public class SameGameCrossBomb: CrossBomb
{
}
