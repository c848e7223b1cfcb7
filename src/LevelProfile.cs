using System;
using UnityEngine;

// A level: its size, limits, target, stars and the grids of slots, chips, blocks, jellies and walls.
// Grids are kept on a maxSize square so a level can grow or shrink without losing its cells.
// Chip codes: 0 random colour, n colour n-1, 9 stone, 10 sugar drop.
// Block codes: 1-3 block level, 4 weed, 5 branch, 6 unbreakable block. Jelly codes: 1-3 level.
[Serializable]
public class LevelProfile
{
	public static LevelProfile main;

	public const int maxSize = 12;
	public const int maxColors = 8;

	public int level;
	public int width = 9;
	public int height = 9;
	public int chipCount = 5;
	public int moveCount = 30;
	public FieldTarget target = FieldTarget.Color;
	public Limitation limitation = Limitation.Moves;
	public int targetColorCount = 1;
	public int[] targetCount = new int[maxColors] { 20, 20, 20, 20, 20, 20, 20, 20 };
	public int secondStarScore = 2000;
	public int thirdStarScore = 3000;
	public int stonesAtStartCount;
	public int branchesAtStartCount;

	public bool Unlocked;
	public int Stars;
	public int BestScore;

	public bool[] slot = NewGrid(true);
	public int[] chip = new int[maxSize * maxSize];
	public int[] block = new int[maxSize * maxSize];
	public int[] jelly = new int[maxSize * maxSize];
	public bool[] wallH = new bool[maxSize * maxSize];
	public bool[] wallV = new bool[maxSize * maxSize];

	static bool[] NewGrid(bool value)
	{
		bool[] grid = new bool[maxSize * maxSize];
		for (int i = 0; i < grid.Length; i++)
		{
			grid[i] = value;
		}
		return grid;
	}

	static bool Inside(int x, int y)
	{
		return x >= 0 && y >= 0 && x < maxSize && y < maxSize;
	}

	static int Index(int x, int y)
	{
		return y * maxSize + x;
	}

	public int GetTargetCount(int i)
	{
		return i >= 0 && i < targetCount.Length ? targetCount[i] : 0;
	}

	public void SetTargetCount(int i, int n)
	{
		if (i >= 0 && i < targetCount.Length)
		{
			targetCount[i] = n;
		}
	}

	public bool GetSlot(int x, int y)
	{
		return Inside(x, y) && slot[Index(x, y)];
	}

	public void SetSlot(int x, int y, bool value)
	{
		if (Inside(x, y))
		{
			slot[Index(x, y)] = value;
		}
	}

	public int GetChip(int x, int y)
	{
		return Inside(x, y) ? chip[Index(x, y)] : 0;
	}

	public void SetChip(int x, int y, int value)
	{
		if (Inside(x, y))
		{
			chip[Index(x, y)] = value;
		}
	}

	public int GetBlock(int x, int y)
	{
		return Inside(x, y) ? block[Index(x, y)] : 0;
	}

	public void SetBlock(int x, int y, int value)
	{
		if (Inside(x, y))
		{
			block[Index(x, y)] = value;
		}
	}

	public int GetJelly(int x, int y)
	{
		return Inside(x, y) ? jelly[Index(x, y)] : 0;
	}

	public void SetJelly(int x, int y, int value)
	{
		if (Inside(x, y))
		{
			jelly[Index(x, y)] = value;
		}
	}

	// A horizontal wall lies under cell x,y; a vertical one on its right.
	public bool GetWallH(int x, int y)
	{
		return Inside(x, y) && wallH[Index(x, y)];
	}

	public bool GetWallV(int x, int y)
	{
		return Inside(x, y) && wallV[Index(x, y)];
	}
}
