using System;
using Xunit;

public class SlideTests
{
	static SessionAssistant S => SessionAssistant.main;

	static Chip ChipAt(int x, int y) => FieldAssistant.main.GetSlot(x, y).GetChip();

	static Player New() => LevelTests.New("Slide3");

	// A row with a hole and a stone slides over them (its chips wrap round, the stone stays) and its red line is crushed;
	// a slide lining nothing up is refused; a board with no slide is shuffled once and play goes on.
	[Fact]
	public void SlideOverHoleAndStone()
	{
		Player p = New();
		LevelProfile l = LevelTests.Plain(7, 3, 4, 5, 5, 5, 6);
		l.SetSlot(0, 4, false);
		l.SetChip(4, 4, 9);
		LevelTests.PlayLevel(p, 7);
		Chip red = ChipAt(3, 4), stone = ChipAt(4, 4), last = ChipAt(8, 4);
		p.Do("swap 8 0 8 1");
		Assert.Equal(30, S.movesCount);
		p.Do("swap 3 4 5 4");
		Assert.Equal(29, S.movesCount);
		Assert.True(ChipAt(5, 4) == red && ChipAt(4, 4) == stone && ChipAt(1, 4) == last);
		p.Do("wait 2");
		Assert.Equal(47, S.countOfEachTargetCount[5]);
		p = New();
		LevelTests.Plain(7);
		LevelTests.PlayLevel(p, 7).Do("wait 4");
		Assert.True(S.shuffleCount == 1 && S.isPlaying);
		Chip[] slide = S.FindSwaps()[0];
		p.Do("swap " + slide[0].parentSlot.slot.x + " " + slide[0].parentSlot.slot.y + " " + slide[1].parentSlot.slot.x + " " + slide[1].parentSlot.slot.y);
		Assert.Equal(29, S.movesCount);
		Assert.Equal(1, S.shuffleCount);
	}
}
