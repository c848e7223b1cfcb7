using System.Collections.Generic;
using UnityEngine;

public static class SlideBot
{
	public static int connectivity(int x, int y)
	{
		Slot slot = FieldAssistant.main.GetSlot(x, y);
		if (!slot)
		{
			return 0;
		}
		Side[] array = new Side[4]
		{
			Side.Bottom,
			Side.Left,
			Side.Right,
			Side.Top
		};
		int num = 0;
		Side[] array2 = array;
		foreach (Side index in array2)
		{
			Slot slot2 = slot[index];
			if ((bool)slot2)
			{
				num += 3;
				if ((bool)slot2.GetChip() && slot2.GetChip().id != -1)
				{
					num++;
				}
			}
		}
		return num;
	}

	public static SlideSessionAssistant.SlideMove Select(List<SlideSessionAssistant.SlideMove> moves)
	{
		float num = ((BadAssBot.ins.botVersion == BadAssBot.enumBotVersion.Nix) ? 1f : 3f);
		FieldTarget sessionType = SlideSessionAssistant.mainSlide.sessionType;
		int height = LevelProfile.main.height;
		int width = LevelProfile.main.width;
		Dictionary<Slot, int> xofslot = new Dictionary<Slot, int>();
		Dictionary<Slot, int> yofslot = new Dictionary<Slot, int>();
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
		float[,] array = new float[width, height];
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
				if ((bool)slot.GetComponentInChildren<SugarChip>())
				{
					for (int m = 0; m < l; m++)
					{
						array[k, m] += 1000f;
					}
				}
				if ((bool)slot.GetComponentInChildren<Weed>())
				{
					array[k, l] += 300f;
				}
				if ((bool)slot.GetComponentInChildren<Branch>())
				{
					array[k, l] += ((sessionType == FieldTarget.Branch) ? 100 : 50);
				}
				if ((bool)slot.GetComponentInChildren<StoneChip>())
				{
					array[k, l] += 10f;
				}
				if ((bool)slot.GetComponentInChildren<Block>())
				{
					array[k, l] += ((sessionType == FieldTarget.Block) ? 100 : 30) * slot.GetComponentInChildren<Block>().level;
				}
				if ((bool)slot.GetComponentInChildren<Jelly>())
				{
					array[k, l] += ((sessionType != FieldTarget.Jelly) ? 0 : 100) * slot.GetComponentInChildren<Jelly>().level;
				}
				if ((bool)slot.GetChip())
				{
					array[k, l] += ((slot.GetChip().id == -1) ? 2 : 1);
				}
			}
		}
		float[,] objectifsFlou = new float[width, height];
		for (int n = 0; n < width; n++)
		{
			for (int num2 = 0; num2 < height; num2++)
			{
				float num3 = 0f;
				for (int num4 = 0; num4 < width; num4++)
				{
					for (int num5 = 0; num5 < height; num5++)
					{
						float num6 = (float)(1 + (n - num4) * (n - num4) + (num2 - num5) * (num2 - num5));
						num3 += array[num4, num5] / UnityEngine.Mathf.Exp(num6 * num);
					}
				}
				objectifsFlou[n, num2] = num3;
			}
		}
		moves.ForEach(delegate(SlideSessionAssistant.SlideMove m)
		{
			m.score = Eval(m, new Dictionary<Slot, int>(xofslot), new Dictionary<Slot, int>(yofslot), objectifsFlou, colorsNeed);
		});
		moves.Sort(((SlideSessionAssistant.SlideMove a, SlideSessionAssistant.SlideMove b) => b.score.CompareTo(a.score)));
		if (moves.Count == 0)
		{
			return null;
		}
		return moves[0];
	}

	private static void applyLine(Chip[] chips, Dictionary<Slot, int> ofslot)
	{
		for (int i = 0; i < chips.Length; i++)
		{
			if ((bool)chips[i])
			{
				ofslot[chips[i].parentSlot.GetComponent<Slot>()] = i;
			}
		}
	}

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
		float num = 0f;
		foreach (Chip item in m.flashed)
		{
			Slot key = item.parentSlot.GetComponent<Slot>();
			if (item.id == -1)
			{
				num += objectifs[xofslot[key], yofslot[key]];
			}
			else
			{
				num += objectifs[xofslot[key], yofslot[key]] * (float)colorsNeed[item.id];
			}
		}
		num *= 3f;
		foreach (Chip item2 in m.bombed)
		{
			Slot key2 = item2.parentSlot.GetComponent<Slot>();
			if (item2.id == -1)
			{
				num += objectifs[xofslot[key2], yofslot[key2]];
			}
			else
			{
				num += (objectifs[xofslot[key2], yofslot[key2]] + 1f) * (float)colorsNeed[item2.id];
			}
		}
		return num;
	}
}
