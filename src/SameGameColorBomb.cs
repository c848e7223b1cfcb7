/// <summary>
/// Inherits all behaviour from ColorBomb without adding any members.
/// </summary>
public class SameGameColorBomb: ColorBomb
{
}
