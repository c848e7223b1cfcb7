using System.Collections.Generic;
using UnityEngine;

// Link games: press a chip and drag through neighbouring chips of its colour; going back over the last one takes it off
// the chain. On release a chain long enough is played. In a tutorial only the step's chips may be taken, and only the
// step's chain is played.
public class LinkControlAssistant : ControlAssistant
{
	protected override void DecktopUpdate()
	{
		VALUESMANAGER values = VALUESMANAGER.Instance;
		if (Input.GetMouseButtonDown(0) && CanControl())
		{
			Chip chip = GetChipFromTouch();
			if (CanSelect(chip))
			{
				values.SelectedColor = chip.id;
				Link(values, chip);
				TutorialManager.Instance.hideOthersColors(chip.id);
			}
		}
		else if (values.SelectedChips.Count > 0 && Input.GetMouseButton(0))
		{
			Chip chip = GetChipFromTouch();
			if (chip && chip == values.secondPreviousChip)
			{
				values.SelectedChips.RemoveAt(values.SelectedChips.Count - 1);
				Destroy(values.allLinks[values.allLinks.Count - 1]);
				values.allLinks.RemoveAt(values.allLinks.Count - 1);
				Follow(values);
			}
			else if (CanSelect(chip) && chip.id == values.SelectedColor && !values.SelectedChips.Contains(chip) && LinkSessionAssistant.AreNeighbours(values.previousChip, chip))
			{
				Link(values, chip);
			}
		}
		if (Input.GetMouseButtonUp(0) && values.SelectedChips.Count > 0)
		{
			Release(values);
		}
	}

	static bool CanSelect(Chip chip)
	{
		if (!LinkSessionAssistant.CanLink(chip))
		{
			return false;
		}
		return !TutorialManager.Instance.HasTuto() || TutorialManager.Instance.CanSelectThisChip(chip.parentSlot.slot.x, chip.parentSlot.slot.y);
	}

	void Link(VALUESMANAGER values, Chip chip)
	{
		if (values.previousChip)
		{
			values.allLinks.Add(Instantiate(values.LinkPrefab, (values.previousChip.transform.position + chip.transform.position) / 2f, Quaternion.identity));
		}
		values.SelectedChips.Add(chip);
		Follow(values);
	}

	// The chain's last two chips; a vertical bomb the chain goes on from is passed on to its end.
	static void Follow(VALUESMANAGER values)
	{
		List<Chip> chips = values.SelectedChips;
		values.previousChip = chips.Count > 0 ? chips[chips.Count - 1] : null;
		values.secondPreviousChip = chips.Count > 1 ? chips[chips.Count - 2] : null;
		foreach (Chip chip in chips)
		{
			VerticalBomb bomb = chip.GetComponent<VerticalBomb>();
			if (bomb && chip == values.previousChip)
			{
				bomb.UnPassTheBomb();
			}
			else if (bomb)
			{
				bomb.PassTheBomb();
			}
		}
	}

	void Release(VALUESMANAGER values)
	{
		List<Chip> chain = new List<Chip>(values.SelectedChips);
		foreach (GameObject link in values.allLinks)
		{
			Destroy(link);
		}
		values.allLinks.Clear();
		values.SelectedChips.Clear();
		values.SelectedColor = -1;
		TutorialManager tutorial = TutorialManager.Instance;
		bool tuto = tutorial.HasTuto();
		tutorial.UnHideAll();
		if (chain.Count >= LinkSessionAssistant.minChain && (!tuto || tutorial.IsThisTheTutorialCombo(chain)))
		{
			LinkSessionAssistant.mainLink.PlayChain(chain);
			if (tuto)
			{
				tutorial.TutoStepDone();
			}
		}
		else
		{
			foreach (Chip chip in chain)
			{
				if (chip.GetComponent<VerticalBomb>())
				{
					chip.GetComponent<VerticalBomb>().UnPassTheBomb();
				}
			}
			if (tuto)
			{
				tutorial.hideUnavailableChips();
			}
		}
		Follow(values);
	}
}
