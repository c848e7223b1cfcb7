/*
 * Ranks slide moves by building a per-cell objective map from obstacles, targets and chips, then
 * blurring it with an exponential distance kernel. Each move is scored by summing blurred values
 * at the cells its cleared and bombed chips would occupy after the slide. Select writes every
 * move's score and returns the best one, or null for an empty list.
 */
using System.Collections.Generic;
using UnityEngine;

public static class SlideBot
{
	/// <summary>
	/// Adds 3 for each existing neighbour slot, plus 1 more if that neighbour holds a chip whose id
	/// is not -1. The result ranges from 0 to 16; for example, two neighbours with one colour chip
	/// gives 7.
	/// </summary>
	public static int connectivity(int x, int y)
	{
		Slot slot = FieldAssistant.main.GetSlot(x, y);
		if (!slot)
		{
			return 0;
		}
		Side[] sides = new Side[4]
		{
			Side.Bottom,
			Side.Left,
			Side.Right,
			Side.Top
		};
		int connections = 0;
		foreach (Side side in sides)
		{
			Slot neighbour = slot[side];
			if (neighbour)
			{
				connections += 3;
				if (neighbour.GetChip() && neighbour.GetChip().id != -1)
				{
					connections++;
				}
			}
		}
		return connections;
	}

	public static SlideSessionAssistant.SlideMove Select(List<SlideSessionAssistant.SlideMove> moves)
	{
		// A larger falloff narrows the blur, so non-Nix bots weigh nearby objectives more sharply.
		float falloff = ((BadAssBot.ins.botVersion == BadAssBot.enumBotVersion.Nix) ? 1f : 3f);
		FieldTarget sessionType = SlideSessionAssistant.mainSlide.sessionType;
		int height = LevelProfile.main.height;
		int width = LevelProfile.main.width;
		Dictionary<Slot, int> xofslot = new Dictionary<Slot, int>();
		Dictionary<Slot, int> yofslot = new Dictionary<Slot, int>();
		// In Color sessions, a colour whose target count is still above zero weighs 2 and every
		// other colour weighs 1.
		int[] colorsNeed = new int[SessionAssistant.main.countOfEachTargetCount.Length];
		if (sessionType == FieldTarget.Color)
		{
			for (int i = 0; i < colorsNeed.Length; i++)
			{
				colorsNeed[i] = ((SessionAssistant.main.countOfEachTargetCount[i] > 0) ? 2 : 1);
			}
		}
		else
		{
			for (int j = 0; j < colorsNeed.Length; j++)
			{
				colorsNeed[j] = 1;
			}
		}
		float[,] objectifs = new float[width, height];
		for (int k = 0; k < width; k++)
		{
			for (int l = 0; l < height; l++)
			{
				Slot slot = FieldAssistant.main.GetSlot(k, l);
				if (!slot)
				{
					continue;
				}
				xofslot[slot] = k;
				yofslot[slot] = l;
				// A sugar chip adds 1000 to every cell in its column with a smaller y.
				if (slot.GetComponentInChildren<SugarChip>())
				{
					for (int m = 0; m < l; m++)
					{
						objectifs[k, m] += 1000f;
					}
				}
				if (slot.GetComponentInChildren<Weed>())
				{
					objectifs[k, l] += 300f;
				}
				if (slot.GetComponentInChildren<Branch>())
				{
					objectifs[k, l] += ((sessionType == FieldTarget.Branch) ? 100 : 50);
				}
				if (slot.GetComponentInChildren<StoneChip>())
				{
					objectifs[k, l] += 10f;
				}
				if (slot.GetComponentInChildren<Block>())
				{
					objectifs[k, l] += ((sessionType == FieldTarget.Block) ? 100 : 30) * slot.GetComponentInChildren<Block>().level;
				}
				if (slot.GetComponentInChildren<Jelly>())
				{
					objectifs[k, l] += ((sessionType != FieldTarget.Jelly) ? 0 : 100) * slot.GetComponentInChildren<Jelly>().level;
				}
				if (slot.GetChip())
				{
					objectifs[k, l] += ((slot.GetChip().id == -1) ? 2 : 1);
				}
			}
		}
		// Each cell sums every objective weighted by exp(-(1 + d²) · falloff). With falloff 1, the
		// cell itself weighs e^-1 ≈ 0.37 and an adjacent cell e^-2 ≈ 0.14. The cost grows with
		// (width · height)².
		float[,] objectifsFlou = new float[width, height];
		for (int x = 0; x < width; x++)
		{
			for (int y = 0; y < height; y++)
			{
				float sum = 0f;
				for (int x2 = 0; x2 < width; x2++)
				{
					for (int y2 = 0; y2 < height; y2++)
					{
						float distance = (float)(1 + (x - x2) * (x - x2) + (y - y2) * (y - y2));
						sum += objectifs[x2, y2] / UnityEngine.Mathf.Exp(distance * falloff);
					}
				}
				objectifsFlou[x, y] = sum;
			}
		}
		moves.ForEach(delegate(SlideSessionAssistant.SlideMove m)
		{
			// Each move gets fresh copies, so one move's simulated slide cannot change the
			// coordinates seen by another move.
			m.score = Eval(m, new Dictionary<Slot, int>(xofslot), new Dictionary<Slot, int>(yofslot), objectifsFlou, colorsNeed);
		});
		moves.Sort(((SlideSessionAssistant.SlideMove a, SlideSessionAssistant.SlideMove b) => b.score.CompareTo(a.score)));
		if (moves.Count == 0)
		{
			return null;
		}
		return moves[0];
	}

	/// <summary>
	/// Records each chip's index in the shifted line as its slot's new coordinate along that axis.
	/// </summary>
	private static void applyLine(Chip[] chips, Dictionary<Slot, int> ofslot)
	{
		for (int i = 0; i < chips.Length; i++)
		{
			if (chips[i])
			{
				ofslot[chips[i].parentSlot.GetComponent<Slot>()] = i;
			}
		}
	}

	/// <summary>
	/// newCol remaps y and newLine remaps x to simulate the slide. Cleared chips add objective ×
	/// colour weight, and that sum is tripled. Bombed chips add (objective + 1) × weight, while id
	/// -1 chips add the plain objective. Each chip id must index colorsNeed.
	/// </summary>
	private static float Eval(SlideSessionAssistant.SlideMove m, Dictionary<Slot, int> xofslot, Dictionary<Slot, int> yofslot, float[,] objectifs, int[] colorsNeed)
	{
		if (m.newCol != null)
		{
			applyLine(m.newCol, yofslot);
		}
		if (m.newLine != null)
		{
			applyLine(m.newLine, xofslot);
		}
		float score = 0f;
		foreach (Chip chip in m.flashed)
		{
			Slot slot = chip.parentSlot.GetComponent<Slot>();
			if (chip.id == -1)
			{
				score += objectifs[xofslot[slot], yofslot[slot]];
			}
			else
			{
				score += objectifs[xofslot[slot], yofslot[slot]] * colorsNeed[chip.id];
			}
		}
		score *= 3f;
		foreach (Chip chip in m.bombed)
		{
			Slot slot = chip.parentSlot.GetComponent<Slot>();
			if (chip.id == -1)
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
}
