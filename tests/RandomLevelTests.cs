/*
 * Checks that level generation is repeatable for a given index by turning each generated level
 * into one string and comparing the strings. The assembly attribute makes xUnit run all test
 * classes one after another.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RandomLevelTests
{
	/// <summary>
	/// Builds a header of size, target, moves and colour count, then one comma-ended entry per cell
	/// (slot as 1 or 0, chip, block, jelly), going x outer and y inner, so two levels match only
	/// when every one of these values matches.
	/// </summary>
	static string Describe(LevelProfile l)
	{
		System.Text.StringBuilder s = new System.Text.StringBuilder();
		s.Append(l.width + "x" + l.height + " " + l.target + " " + l.moveCount + " " + l.chipCount + ":");
		for (int x = 0; x < l.width; x++)
		{
			for (int y = 0; y < l.height; y++)
			{
				s.Append(l.GetSlot(x, y) ? "1" : "0").Append(l.GetChip(x, y)).Append(l.GetBlock(x, y)).Append(l.GetJelly(x, y)).Append(',');
			}
		}
		return s.ToString();
	}

	// The same index gives the same level; SameGame levels have four colours and 90 moves.
	[Fact]
	public void SameIndexGivesSameLevel()
	{
		Assert.Equal(Describe(LevelsManagerPrefab.randomLevel(7, BadAssBot.enumProjects.BlobParty)), Describe(LevelsManagerPrefab.randomLevel(7, BadAssBot.enumProjects.BlobParty)));
		// Index 8 must differ from index 7.
		Assert.NotEqual(Describe(LevelsManagerPrefab.randomLevel(7, BadAssBot.enumProjects.BlobParty)), Describe(LevelsManagerPrefab.randomLevel(8, BadAssBot.enumProjects.BlobParty)));
		LevelProfile same = LevelsManagerPrefab.randomLevel(7, BadAssBot.enumProjects.SameGame);
		Assert.Equal(4, same.chipCount);
		Assert.Equal(90, same.moveCount);
	}
}
