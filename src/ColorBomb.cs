/*
 * Chip.DestroyChip starts DestroyChipFunction. It detaches the bomb and collects every coloured
 * chip still on the board. It chooses the target colour and draws lightning to each target. After
 * a short wait it crushes each target that is still in place, explodes, and shrinks before
 * destroying itself. chip.matching stays true for the whole routine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// A bomb of a colour: crushes every chip of its colour (of a colour on the board when it has none).
[RequireComponent(typeof(Chip))]
public abstract class ColorBomb : MonoBehaviour
{
	protected Chip chip;
	protected int birth;

	protected virtual void Awake()
	{
		chip = GetComponent<Chip>();
		chip.chipType = "ColorBomb";
		// Records the event in which the bomb was created.
		birth = SessionAssistant.main.eventCount;
		AudioAssistant.Shot("CreateColorBomb");
	}

	protected virtual IEnumerator DestroyChipFunction()
	{
		// A crush in the creation event is refused, and destroing is reset so a later event can
		// crush the bomb.
		if (birth == SessionAssistant.main.eventCount)
		{
			chip.destroing = false;
			yield break;
		}
		chip.matching = true;
		AudioAssistant.Shot("ColorBombCrush");
		// Coordinates and colour are read before ParentRemove clears the slot link.
		int sx = chip.parentSlot.slot.x;
		int sy = chip.parentSlot.slot.y;
		int color = chip.id;
		chip.Plop();
		chip.ParentRemove();
		FieldAssistant.main.JellyCrush(sx, sy);
		List<Chip> targets = new List<Chip>();
		List<Chip> colored = new List<Chip>();
		for (int x = 0; x < FieldAssistant.main.field.width; x++)
		{
			for (int y = 0; y < FieldAssistant.main.field.height; y++)
			{
				Slot s = FieldAssistant.main.GetSlot(x, y);
				Chip c = s ? s.GetChip() : null;
				if (c && !c.destroing && c.id >= 0)
				{
					colored.Add(c);
				}
			}
		}
		if (color < 0 && colored.Count > 0)
		{
			// A bomb with no colour takes the colour of a random coloured chip, so more common
			// colours are more likely.
			color = colored[Random.Range(0, colored.Count)].id;
		}
		foreach (Chip c in colored)
		{
			if (c.id == color)
			{
				targets.Add(c);
				// Lightning is drawn only when the bot is missing or inactive.
				if (!BadAssBot.ins || !BadAssBot.ins.isBotActive)
				{
					Color tint = GameManager.Instance && color < FieldAssistant.main.chipTypes.Length ? GameManager.Instance.getColorFromSession(color) : Color.white;
					Lightning.CreateLightningBurstBomb(1, transform, c.transform, tint, 0.3f, 1f);
				}
			}
		}
		yield return new WaitForSeconds(0.3f);
		foreach (Chip c in targets)
		{
			// Targets are checked again after the wait, since some may have been destroyed or
			// moved meanwhile.
			if (c && c.parentSlot && !c.destroing)
			{
				Slot s = c.parentSlot.slot;
				FieldAssistant.main.CrushCell(s.x, s.y, 2);
			}
		}
		FieldAssistant.main.BombEffect(transform.position);
		AnimationAssistant.main.Explode(transform.position, 3, 5);
		yield return StartCoroutine(chip.Shrink(0.2f));
		chip.matching = false;
		// matching is cleared before destruction, so the session's count drops by one.
		Destroy(gameObject);
	}
}
