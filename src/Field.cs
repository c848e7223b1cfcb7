// The board being played: its size and the number of chip colours in use.
public class Field
{
	public int width;
	public int height;
	public int chipCount;

	public Field(int width, int height)
	{
		this.width = width;
		this.height = height;
	}
}
