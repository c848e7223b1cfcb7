using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Link games: nothing matches by itself; the player draws a chain of neighbouring chips of one colour (LinkControlAssistant)
// and a chain long enough is crushed on release.
public class LinkSessionAssistant : SessionAssistant
{
	public const int minChain = 3;

	public const int bombChain = 6;

	public static LinkSessionAssistant mainLink
	{
		get { return (LinkSessionAssistant)main; }
	}

	protected override IEnumerator FindingSolutionsRoutine()
	{
		yield return 0;
	}

	public override bool CanIMatch()
	{
		return base.CanIMatch() && VALUESMANAGER.Instance.SelectedChips.Count == 0;
	}

	public static bool CanLink(Chip chip)
	{
		return chip && chip.IsMatcheble();
	}

	// Chips side by side or corner to corner.
	public static bool AreNeighbours(Chip a, Chip b)
	{
		Slot sa = a.parentSlot.slot;
		Slot sb = b.parentSlot.slot;
		return a != b && Mathf.Abs(sa.x - sb.x) <= 1 && Mathf.Abs(sa.y - sb.y) <= 1;
	}

	// Each chip of the chain scores and is crushed, hitting the blockers beside it and the jelly under it (a branch's chip
	// breaks its branch). A long chain, or one that passes a vertical bomb on, leaves a vertical bomb at its end; a chain
	// ending on one sets it off.
	public void PlayChain(List<Chip> chain)
	{
		EventCounter();
		swapEvent++;
		movesCount--;
		Chip last = chain[chain.Count - 1];
		Slot end = last.parentSlot.slot;
		int id = last.id;
		bool bomb = !last.GetComponent<VerticalBomb>() && (chain.Count >= bombChain || chain.Exists(c => c.GetComponent<VerticalBomb>()));
		foreach (Chip chip in chain)
		{
			Slot slot = chip.parentSlot.slot;
			if (chip != last && chip.GetComponent<VerticalBomb>())
			{
				chip.GetComponent<VerticalBomb>().PassTheBomb();
			}
			chip.SetScore(1);
			if (!slot.GetBlock())
			{
				FieldAssistant.main.BlockCrush(slot.x, slot.y, true);
			}
			if (slot.GetJelly())
			{
				FieldAssistant.main.JellyCrush(slot.x, slot.y);
			}
			chip.DestroyChip();
		}
		if (bomb)
		{
			FieldAssistant.main.GetNewVerticalBomb(end.x, end.y, end.transform.position, id);
			FieldAssistant.main.DropBomb(end, BombDrop.bombDropType.vertical);
		}
	}

	// The chains: from each chip, a walk through neighbours of its colour not yet in the chain; the long enough ones,
	// longest first.
	public override List<Chip[]> FindSwaps()
	{
		List<Chip[]> chains = new List<Chip[]>();
		for (int x = 0; x < FieldAssistant.main.field.width; x++)
		{
			for (int y = 0; y < FieldAssistant.main.field.height; y++)
			{
				Slot slot = FieldAssistant.main.GetSlot(x, y);
				Chip chip = slot ? slot.GetChip() : null;
				if (!CanLink(chip))
				{
					continue;
				}
				List<Chip> chain = new List<Chip> { chip };
				while (chip)
				{
					chip = Next(chain, chip);
					if (chip)
					{
						chain.Add(chip);
					}
				}
				if (chain.Count >= minChain)
				{
					chains.Add(chain.ToArray());
				}
			}
		}
		chains.Sort((a, b) => b.Length.CompareTo(a.Length));
		return chains;
	}

	Chip Next(List<Chip> chain, Chip from)
	{
		Slot slot = from.parentSlot.slot;
		for (int dx = -1; dx <= 1; dx++)
		{
			for (int dy = -1; dy <= 1; dy++)
			{
				Slot next = FieldAssistant.main.GetSlot(slot.x + dx, slot.y + dy);
				Chip chip = next ? next.GetChip() : null;
				if (CanLink(chip) && chip.id == from.id && !chain.Contains(chip))
				{
					return chip;
				}
			}
		}
		return null;
	}

	// An idle player is shown a chain (not during the tutorial); the bot plays the longest.
	protected override bool ShowHint()
	{
		if (!isPlaying)
		{
			return false;
		}
		List<Chip[]> chains = FindSwaps();
		if (chains.Count == 0)
		{
			return false;
		}
		if (BadAssBot.ins != null && BadAssBot.ins.isBotActive)
		{
			BadAssBot.ins.SetMoveUsed();
			PlayChain(new List<Chip>(chains[0]));
			return true;
		}
		if (TutorialManager.Instance.HasTuto())
		{
			return false;
		}
		foreach (Chip chip in chains[Random.Range(0, Mathf.Min(3, chains.Count))])
		{
			chip.Flashing(eventCount);
		}
		return true;
	}
}
