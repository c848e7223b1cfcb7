/*
 * Resolves a found match on the board. Starting from the chip at the solution's cell, it walks
 * outward along the row, the column or both, and scores and destroys each contiguous matchable
 * chip with the same id. On each cell it visits it also calls block and jelly crushing, then does
 * the same for the starting chip. While walking it remembers the cell whose chip has the highest
 * movementID, and afterwards it may spawn a bonus there, chosen from the match count and
 * direction. Slots and jellies are looked up by GameObject name, so the "Slot_XxY" and "Jelly_XxY"
 * naming must hold for the scans to find anything.
 */
using UnityEngine;

public class Match2SessionAssistant: SessionAssistant
{		
	protected override void Awake()
	{
		
		base.Awake();
	}
	
	protected override void MatchSolution(Solution solution)
	{
		Debug.Log("toto");
		EventCounter();
		int x = solution.x;
		int y = solution.y;
		Chip chip = (GameObject.Find("Slot_" + x + "x" + y)).GetComponent<SlotForChip>().GetChip();
		int w = FieldAssistant.main.field.width;
		int h = FieldAssistant.main.field.height;
		
		Slot match;
		int cd;
		int vd;
		GameObject jelly;
		GameObject go;
		Chip mchip;
		int newX = -1;
		int newY = -1;
		// newCounter starts at -1 and is replaced only by a strictly greater movementID, so on a
		// tie the cell scanned first keeps the spot: right, left, up, down, and the origin last.
		int newCounter = -1;
		// Returning here leaves every chip in place; only EventCounter has run.
		if (!chip.IsMatcheble())
		{
			return;
		}
		if (solution.h)
		{
			
			// Each of the four scans stops at the first cell with no slot object, no chip, a
			// different id or an unmatchable chip; a named object that lacks a Slot component is
			// stepped over instead.
			for (cd = x + 1;cd < w;cd++)
			{
				go = GameObject.Find("Slot_" + cd + "x" + y);
				if (!go)
				{
					break;
				}
				match = go.GetComponent<Slot>();
				if (!match)
				{
					continue;
				}
				if (!match.GetChip())
				{
					break;
				}
				mchip = match.GetChip();
				if (mchip.id == chip.id)
				{
					if (!mchip.IsMatcheble())
					{
						break;
					}
					if (mchip.movementID > newCounter)
					{
						newCounter = mchip.movementID;
						newX = cd;
						newY = y;
					}
					// Each chip's score is 2^(count-3)/count: a 3-match gives 1/3, a 4-match 2/4 =
					// 0.5, a 5-match 4/5 = 0.8.
					match.GetChip().SetScore(Mathf.Pow(2, (solution.count - 3)) / solution.count);
					if (!match.GetBlock())
					{
						FieldAssistant.main.BlockCrush(cd, y, true);
					}
					match.GetChip().DestroyChip();
					jelly = GameObject.Find("Jelly_" + cd + "x" + y);
					if (jelly)
					{
						jelly.SendMessage("JellyCrush", SendMessageOptions.DontRequireReceiver);
					}
				}
				else
				{
					break;
				}
			}
			
		}
		if (solution.h)
		{
			for (cd = x - 1;cd >= 0;cd--)
			{
				go = GameObject.Find("Slot_" + cd + "x" + y);
				if (!go)
				{
					break;
				}
				match = go.GetComponent<Slot>();
				if (!match)
				{
					continue;
				}
				if (!match.GetChip())
				{
					break;
				}
				mchip = match.GetChip();
				if (mchip.id == chip.id)
				{
					if (!mchip.IsMatcheble())
					{
						break;
					}
					if (mchip.movementID > newCounter)
					{
						newCounter = mchip.movementID;
						newX = cd;
						newY = y;
					}
					match.GetChip().SetScore(Mathf.Pow(2, solution.count - 3) / solution.count);
					if (!match.GetBlock())
					{
						FieldAssistant.main.BlockCrush(cd, y, true);
					}
					match.GetChip().DestroyChip();
					jelly = GameObject.Find("Jelly_" + cd + "x" + y);
					if (jelly)
					{
						jelly.SendMessage("JellyCrush", SendMessageOptions.DontRequireReceiver);
					}
				}
				else
				{
					break;
				}
			}
		}
		if (solution.v)
		{
			for (vd = y + 1;vd < h;vd++)
			{
				go = GameObject.Find("Slot_" + x + "x" + vd);
				if (!go)
				{
					break;
				}
				match = go.GetComponent<Slot>();
				if (!match)
				{
					continue;
				}
				if (!match.GetChip())
				{
					break;
				}
				mchip = match.GetChip();
				if (mchip.id == chip.id)
				{
					if (!mchip.IsMatcheble())
					{
						break;
					}
					if (mchip.movementID > newCounter)
					{
						newCounter = mchip.movementID;
						newX = x;
						newY = vd;
					}
					match.GetChip().SetScore(Mathf.Pow(2, solution.count - 3) / solution.count);
					if (!match.GetBlock())
					{
						FieldAssistant.main.BlockCrush(x, vd, true);
					}
					match.GetChip().DestroyChip();
					jelly = GameObject.Find("Jelly_" + x + "x" + vd);
					if (jelly)
					{
						jelly.SendMessage("JellyCrush", SendMessageOptions.DontRequireReceiver);
					}
				}
				else
				{
					break;
				}
			}
		}
		if (solution.v)
		{
			for (vd = y - 1;vd >= 0;vd--)
			{
				go = GameObject.Find("Slot_" + x + "x" + vd);
				if (!go)
				{
					break;
				}
				match = go.GetComponent<Slot>();
				if (!match)
				{
					continue;
				}
				if (!match.GetChip())
				{
					break;
				}
				mchip = match.GetChip();
				if (mchip.id == chip.id)
				{
					if (!mchip.IsMatcheble())
					{
						break;
					}
					if (mchip.movementID > newCounter)
					{
						newCounter = mchip.movementID;
						newX = x;
						newY = vd;
					}
					match.GetChip().SetScore(Mathf.Pow(2, solution.count - 3) / solution.count);
					if (!match.GetBlock())
					{
						FieldAssistant.main.BlockCrush(x, vd, true);
					}
					match.GetChip().DestroyChip();
					jelly = GameObject.Find("Jelly_" + x + "x" + vd);
					if (jelly)
					{
						jelly.SendMessage("JellyCrush", SendMessageOptions.DontRequireReceiver);
					}
				}
				else
				{
					break;
				}
			}
		}
		if (chip.movementID > newCounter)
		{
			newCounter = chip.movementID;
			newX = x;
			newY = y;
		}
		chip.SetScore(Mathf.Pow(2, (solution.count - 3)) / solution.count);
		if (!chip.parentSlot.slot.GetBlock())
		{
			FieldAssistant.main.BlockCrush(x, y, true);
		}
		chip.DestroyChip();
		jelly = GameObject.Find("Jelly_" + solution.x + "x" + solution.y);
		if (jelly)
		{
			jelly.SendMessage("JellyCrush", SendMessageOptions.DontRequireReceiver);
		}
		// The checks run from largest to smallest and each one returns, so a straight 5-match gets
		// only the colour bomb. The direction test is an exclusive or, so a match with both h and
		// v fails it and falls through to the cross bomb when count is at least 4; for example,
		// count 5 with h and v gives a cross bomb.
		if (solution.count >= 5)
		{
			if ((solution.v && !solution.h) || (!solution.v && solution.h))
			{
				FieldAssistant.main.GetNewColorBomb(newX, newY, FieldAssistant.main.GetSlot(newX, newY).transform.position, (solution.id));
				return;
			}
		}
		if (solution.count >= 4)
		{
			if ((solution.v && !solution.h) || (!solution.v && solution.h))
			{
				FieldAssistant.main.GetNewBomb(newX, newY, FieldAssistant.main.GetSlot(newX, newY).transform.position, (solution.id));
				return;
			}
		}
		if ((solution.count >= 4 && solution.v) && solution.h)
		{
			FieldAssistant.main.GetNewCrossBomb(newX, newY, FieldAssistant.main.GetSlot(newX, newY).transform.position, (solution.id));
			return;
		}
	}
}
