/*
 * Animates chip swaps and pushes chips away from a point. SwapTwoItem starts a coroutine that
 * slides both chips between their slots over swapDuration seconds. It then exchanges slot
 * ownership through SwapTwoItemNow and asks the session whether either chip now makes a line. If
 * neither does and forceSwap is off, the same slide and exchange run again to put them back.
 * Explode adds to the impulse of each chip in range, and Chip.Update then plays that motion out.
 */
using System.Collections;
using UnityEngine;

public class AnimationAssistant : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the most recently awakened instance; chips and controls reach the assistant
	/// through it.
	/// </summary>
	public static AnimationAssistant main;

	public bool forceSwap;

	public float swapDuration = 0.15f;

	protected virtual void Awake()
	{
		main = this;
	}

	// Animated swap; a swap that makes no line goes back, unless forced. A kept swap is a move.
	public void SwapTwoItem(Chip a, Chip b)
	{
		StartCoroutine(SwapTwoItemRoutine(a, b));
	}

	IEnumerator SwapTwoItemRoutine(Chip a, Chip b)
	{
		if (!a || !b || !a.parentSlot || !b.parentSlot)
		{
			yield break;
		}
		SessionAssistant session = SessionAssistant.main;
		// Raised for the whole routine and lowered at its end, so the session can tell that a swap
		// animation is running.
		session.animate++;
		AudioAssistant.Shot("Swap");
		yield return StartCoroutine(MoveTwo(a, b));
		// The slide moves only transforms, so the slots are exchanged afterwards and MakesLine
		// sees the new layout.
		SwapTwoItemNow(a, b);
		if (forceSwap || session.MakesLine(a) || session.MakesLine(b))
		{
			session.EventCounter();
			session.swapEvent++;
			session.movesCount--;
		}
		else
		{
			AudioAssistant.Shot("SwapBack");
			// MoveTwo reads the slot positions again, and after the exchange each chip's slot is
			// the other one, so the same call slides both chips home.
			yield return StartCoroutine(MoveTwo(a, b));
			SwapTwoItemNow(a, b);
		}
		session.animate--;
	}

	IEnumerator MoveTwo(Chip a, Chip b)
	{
		Vector3 pa = a.parentSlot.transform.position;
		Vector3 pb = b.parentSlot.transform.position;
		float t = 0f;
		while (t < 1f)
		{
			// With swapDuration 0.15 and frames of about 0.0167 s, t grows by about 0.111 per
			// frame. It reaches 1 on the ninth frame, and the clamp makes that last frame land
			// exactly on the target.
			t = Mathf.Min(1f, t + Time.deltaTime / swapDuration);
			if (!a || !b)
			{
				yield break;
			}
			a.transform.position = Vector3.Lerp(pa, pb, t);
			b.transform.position = Vector3.Lerp(pb, pa, t);
			yield return 0;
		}
	}

	// Exchanges the slots of two chips at once.
	public void SwapTwoItemNow(Chip a, Chip b)
	{
		if (!a || !b || a == b)
		{
			return;
		}
		SlotForChip sa = a.parentSlot;
		SlotForChip sb = b.parentSlot;
		if (!sa || !sb)
		{
			return;
		}
		// Both links are cleared first, so the two SetChip calls start from empty slots and chips.
		sa.chip = null;
		sb.chip = null;
		a.parentSlot = null;
		b.parentSlot = null;
		sa.SetChip(b);
		sb.SetChip(a);
		// Zero local offset means Chip.Update finds nothing to move across and starts no fall.
		a.transform.localPosition = Vector3.zero;
		b.transform.localPosition = Vector3.zero;
	}

	// Pushes the chips around a point away from it.
	public void Explode(Vector3 center, float radius, float force)
	{
		if (GameManager.Instance)
		{
			GameManager.Instance.Explosion(center);
		}
		foreach (Chip chip in FindObjectsOfType<Chip>())
		{
			if (!chip.parentSlot || chip.destroing)
			{
				continue;
			}
			Vector3 offset = chip.transform.position - center;
			// z is dropped so depth never changes the distance.
			offset.z = 0f;
			float distance = offset.magnitude;
			// Zero distance has no direction to normalize, so it is skipped.
			if (distance <= 0f || distance > radius)
			{
				continue;
			}
			// The push falls off linearly. With radius 3, force 5 and distance 1.5 the push is 5 ×
			// (1 − 0.5) = 2.5 along the outward direction.
			chip.impulse += offset.normalized * force * (1f - distance / radius);
		}
	}
}
