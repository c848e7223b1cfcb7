using System.Collections.Generic;
using UnityEngine;

// Weed fills a slot and goes at the first crush next to it. After a move in which no weed was crushed
// (lastSwapWithCrush older than the move), once the session has crushed the move's lines, the weed spreads onto a
// neighbouring chip.
public abstract class Weed : Block
{
	public static int lastSwapWithCrush = -1;

	static int seenSwap;
	static int seenEvent;
	static int lastFrame = -1;

	protected override string kind
	{
		get
		{
			return "Weed";
		}
	}

	public static void Restart()
	{
		lastSwapWithCrush = -1;
		seenSwap = 0;
		seenEvent = 0;
	}

	public override void BlockCrush()
	{
		if (level <= 0)
		{
			return;
		}
		if (SessionAssistant.main)
		{
			lastSwapWithCrush = SessionAssistant.main.eventCount;
		}
		AudioAssistant.Shot("WeedCrush");
		Remove();
	}

	protected virtual void Update()
	{
		if (lastFrame == Time.frameCount)
		{
			return;
		}
		lastFrame = Time.frameCount;
		SessionAssistant session = SessionAssistant.main;
		if (!session || !session.isPlaying || session.isBurningEndLevel)
		{
			return;
		}
		if (session.swapEvent == seenSwap)
		{
			if (session.CanIWait())
			{
				seenEvent = session.eventCount;
			}
			return;
		}
		if (!session.CanIWait() || session.checkedEvent != session.eventCount)
		{
			return;
		}
		seenSwap = session.swapEvent;
		if (lastSwapWithCrush < seenEvent)
		{
			Grow();
		}
		seenEvent = session.eventCount;
	}

	static void Grow()
	{
		List<Slot> targets = new List<Slot>();
		foreach (Weed weed in Object.FindObjectsOfType<Weed>())
		{
			if (!weed.slot || weed.level <= 0)
			{
				continue;
			}
			foreach (Side side in new Side[] { Side.Top, Side.Bottom, Side.Left, Side.Right })
			{
				Slot s = weed.slot[side];
				Chip c = s ? s.GetChip() : null;
				if (c && !s.GetBlock() && !c.destroing && c.id >= 0 && c.chipType == "SimpleChip" && !targets.Contains(s))
				{
					targets.Add(s);
				}
			}
		}
		if (targets.Count == 0)
		{
			return;
		}
		Slot target = targets[Random.Range(0, targets.Count)];
		Chip chip = target.GetChip();
		chip.ParentRemove();
		Destroy(chip.gameObject);
		FieldAssistant.main.CreateBlock(target, 4);
	}
}
