/*
 * A same-game chip that eases its scale back to 0.7 at 4 units per second whenever no bounce
 * animation plays, and adds each destroyed chip to the Prefs fruitCollected counter when a Prefs
 * instance exists.
 */
using UnityEngine;

public class SameGameChip: Chip
{
	Vector3 normalScale = Vector3.one * 0.7f;
	
	#region implemented abstract members of Chip
	protected override void Update()
	{
		base.Update();
		if(!isBounceAnimPlaying()) transform.localScale = Vector3.MoveTowards(transform.localScale, normalScale, Time.deltaTime * 4);
	}
	#endregion
	
	#region implemented abstract members of Chip
	public override void DestroyChip()
	{
		base.DestroyChip();
		if(Prefs.Instance) Prefs.Instance.fruitCollected.val++;
	}
	#endregion
}
