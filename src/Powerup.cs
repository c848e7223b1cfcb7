/// <summary>
/// The three powerup kinds BurnLastMovesToPowerups hands to FieldAssistant.AddPowerup.
/// </summary>
public enum Powerup
{
	SimpleBomb,
	CrossBomb,
	ColorBomb
}
