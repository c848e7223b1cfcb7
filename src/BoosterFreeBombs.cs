using System.Collections;
using UnityEngine;

// Drops free bombs on the board: three simple bombs once the board is still; costs one "freebombs" item.
public class BoosterFreeBombs : MonoBehaviour
{
	public static bool busy;

	public int bombCount = 3;

	public virtual void BoosterActivate()
	{
		if (busy)
		{
			return;
		}
		StartCoroutine(DroppingBombs());
	}

	protected virtual IEnumerator DroppingBombs()
	{
		busy = true;
		yield return StartCoroutine(Utils.WaitFor(SessionAssistant.main.CanIWait));
		for (int i = 0; i < bombCount; i++)
		{
			FieldAssistant.main.AddPowerup(Powerup.SimpleBomb);
		}
		SessionAssistant.main.EventCounter();
		BonusManager.TakeItem("freebombs", 1);
		busy = false;
	}
}
