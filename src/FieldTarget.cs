/// <summary>
/// The kinds of goal a level can set on the board.
/// </summary>
public enum FieldTarget
{
	Color,
	Block,
	Jelly,
	Stone,
	Branch,
	SugarDrop
}
