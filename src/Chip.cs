/*
 * Each chip keeps two counters in SessionAssistant.main in step with its own state: gravity counts
 * chips moving to their slot, and matching counts chips in the middle of a crush. The setters
 * change a counter only on a real change, and OnDestroy clears both flags so a destroyed chip
 * leaves the counters balanced. Each frame Update first runs the scale animation. It then either
 * plays out an impulse as spring motion or moves the chip at increasing speed to its slot's
 * origin, where landing can start a bounce. DestroyChip finds the crushing component by
 * reflection.
 */
using System.Collections;
using System.Reflection;
using UnityEngine;

// A piece on the board. It moves to its slot (falling, or springing back after an impulse), bounces when it
// lands, flashes for a hint, scores, and is crushed once through the DestroyChipFunction of its kind.
public abstract class Chip : MonoBehaviour
{
	public static int lastMovementID;
	/// <summary>
	/// Multiplier turning a score into points; see SetScore.
	/// </summary>
	public static float scoreUnit = 30f;

	/// <summary>
	/// Colour index. A negative value means the chip has no colour, so it cannot match, and a
	/// ColorBomb with no colour picks one.
	/// </summary>
	public int id;
	public string chipType = string.Empty;
	public SlotForChip parentSlot;
	public bool destroing;
	public Vector3 impulse;
	public int movementID;
	public Sprite[] sprites;
	public float acceleration = 40f;
	public float maxSpeed = 20f;

	const float bounceDuration = 0.3f;

	float velocity;
	float bounceTime;
	bool flashing;
	int flashEvent;
	float flashTime;
	Vector3 restScale = Vector3.one;
	bool mFalling;
	bool mMatching;

	bool falling
	{
		get
		{
			return mFalling;
		}
		set
		{
			if (value == mFalling)
			{
				return;
			}
			mFalling = value;
			// Setting falling from false to true adds one to gravity, and setting it back takes
			// one away; repeating the same value changes nothing.
			SessionAssistant.main.gravity += mFalling ? 1 : -1;
		}
	}

	// While true the chip counts in SessionAssistant.main.matching (a crush is under way).
	public bool matching
	{
		get
		{
			return mMatching;
		}
		set
		{
			if (value == mMatching)
			{
				return;
			}
			mMatching = value;
			SessionAssistant.main.matching += mMatching ? 1 : -1;
		}
	}

	protected virtual void OnDestroy()
	{
		falling = false;
		matching = false;
		if (parentSlot && parentSlot.chip == this)
		{
			parentSlot.chip = null;
		}
	}

	public void SetColor(int colorId)
	{
		id = colorId;
		if (colorId >= 0 && sprites != null && colorId < sprites.Length && sprites[colorId])
		{
			SpriteRenderer sprite = GetComponent<SpriteRenderer>();
			if (sprite)
			{
				sprite.sprite = sprites[colorId];
			}
		}
		// The object name takes the colour's name from FieldAssistant.chipTypes, or "none" when
		// the id is out of range.
		string colorName = FieldAssistant.main && colorId >= 0 && colorId < FieldAssistant.main.chipTypes.Length ? FieldAssistant.main.chipTypes[colorId] : "none";
		gameObject.name = chipType + "_" + colorName;
	}

	public bool IsMatcheble()
	{
		// SugarChip pieces never take part in matches.
		return !destroing && id >= 0 && parentSlot && chipType != "SugarChip";
	}

	public void SetScore(float score)
	{
		// A score of 1.5 gives 1.5 × 30 = 45 points. Results of zero or less add nothing and show
		// no bubble.
		int points = Mathf.RoundToInt(score * scoreUnit);
		if (points <= 0)
		{
			return;
		}
		SessionAssistant.main.score += points;
		ScoreBubble.Bubbling(transform.position, points);
	}

	// A chip held by a branch frees itself (the branch breaks) instead of being crushed.
	public virtual void DestroyChip()
	{
		if (destroing)
		{
			return;
		}
		if (parentSlot && parentSlot.slot && parentSlot.slot.GetBlock() is Branch)
		{
			// The branch takes the hit, and the chip keeps its slot and stays undestroyed.
			FieldAssistant.main.BlockCrush(parentSlot.slot.x, parentSlot.slot.y, false);
			return;
		}
		destroing = true;
		// The crush goes to the first other component whose type, or any ancestor below
		// MonoBehaviour, declares DestroyChipFunction; that coroutine is started by name.
		foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
		{
			if (behaviour != this && HasCrushFunction(behaviour.GetType()))
			{
				behaviour.StartCoroutine("DestroyChipFunction");
				return;
			}
		}
	}

	static bool HasCrushFunction(System.Type type)
	{
		for (System.Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
		{
			// DeclaredOnly checks each level alone, so walking BaseType also finds private methods
			// declared on a parent class.
			if (t.GetMethod("DestroyChipFunction", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) != null)
			{
				return true;
			}
		}
		return false;
	}

	// Tells the game a piece was crushed here (target trails, effects).
	public void Plop()
	{
		FieldAssistant.KilledBlob(GetComponent<SpriteRenderer>(), transform.position, id, chipType);
		if (!GameManager.Instance || !GameManager.Instance.plopFX)
		{
			return;
		}
		GameManager.Instance.Plop(transform.position);
	}

	public IEnumerator Shrink(float duration)
	{
		Vector3 start = transform.localScale;
		float t = 0f;
		while (t < duration)
		{
			t += Time.deltaTime;
			transform.localScale = start * Mathf.Max(0f, 1f - t / duration);
			yield return 0;
		}
	}

	public void ParentRemove()
	{
		if (parentSlot)
		{
			if (parentSlot.chip == this)
			{
				parentSlot.chip = null;
			}
			parentSlot = null;
		}
		falling = false;
		// The chip is re-parented to the field root, keeping its world position (the true
		// argument), so it can finish its animation off the board.
		transform.SetParent(FieldAssistant.main ? FieldAssistant.main.GetFieldRoot() : null, true);
	}

	public void Flashing(int eventCount)
	{
		// restScale is captured only when no animation is running, so a flash started mid-bounce
		// later restores the true rest scale rather than a squashed one.
		if (!flashing && bounceTime <= 0f)
		{
			restScale = transform.localScale;
		}
		bounceTime = 0f;
		flashing = true;
		flashEvent = eventCount;
		flashTime = 0f;
	}

	public bool isBounceAnimPlaying()
	{
		return flashing || bounceTime > 0f;
	}

	void StartBounce()
	{
		if (!flashing && bounceTime <= 0f)
		{
			restScale = transform.localScale;
		}
		bounceTime = bounceDuration;
	}

	void Animate()
	{
		if (flashing)
		{
			// A flash lasts only while the session's event count still equals the one passed to
			// Flashing.
			if (destroing || !SessionAssistant.main || SessionAssistant.main.eventCount != flashEvent)
			{
				flashing = false;
				transform.localScale = restScale;
				return;
			}
			flashTime += Time.deltaTime;
			// The pulse swings the scale between 1 and 1.15 times the rest scale.
			transform.localScale = restScale * (1f + 0.15f * Mathf.Abs(Mathf.Sin(flashTime * 6f)));
			return;
		}
		if (bounceTime > 0f)
		{
			bounceTime -= Time.deltaTime;
			if (bounceTime <= 0f || destroing)
			{
				bounceTime = 0f;
				transform.localScale = restScale;
				return;
			}
			// k rises from 0 to 0.2 and back over 0.3 s. At the halfway point x is scaled by 1.2
			// and y by 0.8.
			float k = 0.2f * Mathf.Sin(Mathf.PI * (1f - bounceTime / bounceDuration));
			transform.localScale = new Vector3(restScale.x * (1f + k), restScale.y * (1f - k), restScale.z);
		}
	}

	protected virtual void Update()
	{
		Animate();
		if (destroing || !parentSlot)
		{
			falling = false;
			return;
		}
		float dt = Time.deltaTime;
		Vector3 local = transform.localPosition;
		if (impulse != Vector3.zero)
		{
			// The chip moves by the impulse while its offset pulls the impulse back and both
			// decay, giving a damped spring. At 60 fps it settles once the offset is under about
			// 0.033 and the impulse is under 2.
			falling = false;
			local += impulse * dt;
			local -= local * dt;
			impulse -= impulse * dt;
			impulse -= local;
			impulse = impulse * Mathf.Max(0f, 1f - 6f * dt);
			if (local.magnitude < 2f * dt && impulse.magnitude < 2f)
			{
				impulse = Vector3.zero;
				local = Vector3.zero;
			}
			transform.localPosition = local;
			return;
		}
		// A tiny offset is snapped to zero, and a falling chip lands there.
		if (local.sqrMagnitude < 0.000001f)
		{
			if (local != Vector3.zero)
			{
				transform.localPosition = Vector3.zero;
			}
			if (falling)
			{
				Land();
			}
			return;
		}
		falling = true;
		// Speed grows by acceleration per second up to maxSpeed; with 40 and 20 the cap is reached
		// after 0.5 s.
		velocity = Mathf.Min(velocity + acceleration * dt, maxSpeed);
		local = Vector3.MoveTowards(local, Vector3.zero, velocity * dt);
		transform.localPosition = local;
		if (local == Vector3.zero)
		{
			Land();
		}
	}

	void Land()
	{
		falling = false;
		velocity = 0f;
		// The landing bounce plays only when the session allows it.
		if (SessionAssistant.main && SessionAssistant.main.canPlayBounce)
		{
			StartBounce();
		}
	}
}
