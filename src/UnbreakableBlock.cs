// A block nothing breaks.
public abstract class UnbreakableBlock : Block
{
	public override void BlockCrush()
	{
	}
}
