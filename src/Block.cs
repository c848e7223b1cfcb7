using UnityEngine;

// Something lying on a slot: a block takes level hits (one an event) and goes at 0. Weed, Branch and
// UnbreakableBlock are blocks of other kinds. A slot with a block takes no falling chip.
public abstract class Block : MonoBehaviour
{
	public int level = 1;
	public Slot slot;
	public Sprite[] sprites;

	int lastCrushEvent = -1;

	protected virtual string kind
	{
		get
		{
			return "Block";
		}
	}

	public virtual void Initialize(Slot s, int startLevel)
	{
		slot = s;
		level = startLevel;
		s.SetBlock(this);
		ShowLevel();
	}

	public virtual void BlockCrush()
	{
		int currentEvent = SessionAssistant.main ? SessionAssistant.main.eventCount : 0;
		if (level <= 0 || currentEvent == lastCrushEvent)
		{
			return;
		}
		lastCrushEvent = currentEvent;
		level--;
		AudioAssistant.Shot(kind + "Crush");
		if (level > 0)
		{
			ShowLevel();
			return;
		}
		Remove();
	}

	protected void Remove()
	{
		level = 0;
		if (slot && slot.GetBlock() == this)
		{
			slot.SetBlock(null);
		}
		FieldAssistant.KilledBlob(GetComponent<SpriteRenderer>(), transform.position, -1, kind);
		Destroy(gameObject);
	}

	protected void ShowLevel()
	{
		SpriteRenderer sprite = GetComponent<SpriteRenderer>();
		if (sprite && sprites != null && level > 0 && level <= sprites.Length && sprites[level - 1])
		{
			sprite.sprite = sprites[level - 1];
		}
	}
}
