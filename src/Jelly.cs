/*
 * Initialize links the jelly to its slot and shows the sprite for its level. JellyCrush removes
 * one level per session event and swaps the sprite. At zero it unlinks from its slot, reports the
 * kill and destroys itself.
 */
using UnityEngine;

// Jelly under the chip of a slot (object Jelly_{x}x{y}): each crush (one an event) takes a level, it goes at 0.
public abstract class Jelly : MonoBehaviour
{
	public int level = 1;
	public Slot slot;
	public Sprite[] sprites;

	int lastCrushEvent = -1;

	public virtual void Initialize(Slot s, int startLevel)
	{
		slot = s;
		level = startLevel;
		s.SetJelly(this);
		ShowLevel();
	}

	public virtual void JellyCrush()
	{
		// Without a session, every crush counts as event 0, so only the first one takes a level.
		int currentEvent = SessionAssistant.main ? SessionAssistant.main.eventCount : 0;
		if (level <= 0 || currentEvent == lastCrushEvent)
		{
			return;
		}
		lastCrushEvent = currentEvent;
		level--;
		AudioAssistant.Shot("JellyCrush");
		if (level > 0)
		{
			ShowLevel();
			return;
		}
		if (slot && slot.GetJelly() == this)
		{
			slot.SetJelly(null);
		}
		gameObject.name = "JellyCrushed";
		FieldAssistant.KilledBlob(GetComponent<SpriteRenderer>(), transform.position, -1, "Jelly");
		Destroy(gameObject);
	}

	void ShowLevel()
	{
		SpriteRenderer sprite = GetComponent<SpriteRenderer>();
		// sprites[0] shows level 1. A missing or out-of-range sprite leaves the current one.
		if (sprite && sprites != null && level > 0 && level <= sprites.Length && sprites[level - 1])
		{
			sprite.sprite = sprites[level - 1];
		}
	}
}
