/*
 * Picks a move for the automatic player. It weights each cell by the obstacles and goals on it,
 * spreads those weights over the board with a Gaussian-shaped falloff, and scores each candidate
 * by summing the spread weights under the chips in its flashed set. Select writes each move's
 * score, sorts the caller's list in place from best to worst, and returns the top move, or null
 * for an empty list.
 */
using System.Collections.Generic;
using UnityEngine;

public static class SameGameBot
{
	/// <summary>
	/// Adds 3 for each neighbour slot that exists and 1 more when that neighbour holds a chip whose
	/// id is not -1, so a cell scores from 0 (no slot) to 16.
	/// </summary>
	public static int connectivity(int x, int y)
	{
		Slot slot = FieldAssistant.main.GetSlot(x, y);
		if(!slot)
		{
			return 0;
		}
		Side[] sides = new Side[] { Side.Bottom, Side.Left, Side.Right, Side.Top };
		int result = 0;
		foreach(Side side in sides)
		{
			Slot neighbour = slot[side];
			if(neighbour)
			{
				result += 3;
				if(neighbour.GetChip() && neighbour.GetChip().id != -1)
				{
					result++;
				}
			}
		}
		return result;
	}
	
	public static SameGameSessionAssistant.SameGameMove Select(List<SameGameSessionAssistant.SameGameMove> moves)
	{
		float spread;
		if(BadAssBot.ins.botVersion == BadAssBot.enumBotVersion.Nix)
		{
			spread = 1f;
		}
		else
		{
			spread = 3f;
		}
		FieldTarget target = SameGameSessionAssistant.mainSame.sessionType;
		int height = LevelProfile.main.height;
		int width = LevelProfile.main.width;
		Dictionary<Slot, int> xofslot = new Dictionary<Slot, int>();
		Dictionary<Slot, int> yofslot = new Dictionary<Slot, int>();
		int[] colorsNeed = new int[SessionAssistant.main.countOfEachTargetCount.Length];
		if(target == FieldTarget.Color)
		{
			for(int i = 0; i < colorsNeed.Length; i++)
			{
				// When colour is the target, colours still owed count double in Eval; otherwise
				// every colour weighs 1.
				colorsNeed[i] = SessionAssistant.main.countOfEachTargetCount[i] > 0 ? 2 : 1;
			}
		}
		else
		{
			for(int i = 0; i < colorsNeed.Length; i++)
			{
				colorsNeed[i] = 1;
			}
		}
		
		float[,] objectifs = new float[width, height];
		for(int x = 0; x < width; x++)
		{
			for(int y = 0; y < height; y++)
			{
				Slot slot = FieldAssistant.main.GetSlot(x, y);
				if(!slot)
				{
					continue;
				}
				xofslot[slot] = x;
				yofslot[slot] = y;
				if(slot.GetComponentInChildren<SugarChip>())
				{
					// A sugar chip adds 1000 to every cell with a lower y in its column.
					for(int below = 0; below < y; below++)
					{
						objectifs[x, below] += 1000f;
					}
				}
				if(slot.GetComponentInChildren<Weed>())
				{
					objectifs[x, y] += 300f;
				}
				if(slot.GetComponentInChildren<Branch>())
				{
					objectifs[x, y] += target == FieldTarget.Branch ? 100 : 50;
				}
				if(slot.GetComponentInChildren<StoneChip>())
				{
					objectifs[x, y] += 10f;
				}
				if(slot.GetComponentInChildren<Block>())
				{
					objectifs[x, y] += (target == FieldTarget.Block ? 100 : 30) * slot.GetComponentInChildren<Block>().level;
				}
				if(slot.GetComponentInChildren<Jelly>())
				{
					objectifs[x, y] += (target == FieldTarget.Jelly ? 100 : 0) * slot.GetComponentInChildren<Jelly>().level;
				}
				if(slot.GetChip())
				{
					objectifs[x, y] += slot.GetChip().id == -1 ? 2 : 1;
				}
			}
		}
		
		float[,] objectifsFlou = new float[width, height];
		for(int y = 0; y < height; y++)
		{
			for(int x = 0; x < width; x++)
			{
				float sum = 0f;
				for(int ox = 0; ox < width; ox++)
				{
					for(int oy = 0; oy < height; oy++)
					{
						// The weight falls as exp(-(1 + squared distance) * spread). With spread 3
						// the cell itself keeps e^-3 ≈ 0.05 of its value and a direct neighbour
						// e^-6 ≈ 0.0025; with spread 1 these are 0.37 and 0.14, so the Nix setting
						// spreads weights farther.
						float distance = 1 + (x - ox) * (x - ox) + (y - oy) * (y - oy);
						sum += objectifs[ox, oy] / Mathf.Exp(distance * spread);
					}
				}
				objectifsFlou[x, y] = sum;
			}
		}
		
		moves.ForEach(delegate(SameGameSessionAssistant.SameGameMove move) {
			move.score = Eval(move, new Dictionary<Slot, int>(xofslot), new Dictionary<Slot, int>(yofslot), objectifsFlou, colorsNeed);
		});
		moves.Sort(CompareByScore);
		if(moves.Count == 0)
		{
			return null;
		}
		return moves[0];
	}
	
	/// <summary>
	/// Chips with id -1 add their blurred value; any other chip adds (value + 1) times
	/// colorsNeed[id], so a value of 0.5 on an owed colour gives 3.
	/// </summary>
	static float Eval(SameGameSessionAssistant.SameGameMove m, Dictionary<Slot, int> xofslot, Dictionary<Slot, int> yofslot, float[,] objectifs, int[] colorsNeed)
	{
		float score = 0f;
		foreach(Chip chip in m.flashed)
		{
			Slot slot = chip.parentSlot.GetComponent<Slot>();
			if(chip.id == -1)
			{
				score += objectifs[xofslot[slot], yofslot[slot]];
			}
			else
			{
				score += (objectifs[xofslot[slot], yofslot[slot]] + 1f) * colorsNeed[chip.id];
			}
		}
		return score;
	}
	
	static int CompareByScore(SameGameSessionAssistant.SameGameMove a, SameGameSessionAssistant.SameGameMove b)
	{
		return b.score.CompareTo(a.score);
	}
}
