/*
 * Chip that eases back to 0.7 scale whenever no bounce animation plays, and counts fruit collected
 * on destroy.
 */
using UnityEngine;

public class SlideChip : Chip
{
	private Vector3 normalScale = new Vector3(0.7f, 0.7f, 1f);

	protected override void Update()
	{
		base.Update();
		if (!isBounceAnimPlaying())
		{
			base.transform.localScale = Vector3.MoveTowards(base.transform.localScale, normalScale, Time.deltaTime * 4f);
		}
	}

	public override void DestroyChip()
	{
		base.DestroyChip();
		// The counter updates only when a Prefs instance exists.
		if (Prefs.Instance)
		{
			Prefs.Instance.fruitCollected.val++;
		}
	}
}
