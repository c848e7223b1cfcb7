/// <summary>
/// How a level is limited: by moves or by time.
/// </summary>
public enum Limitation
{
	Moves,
	Time
}
