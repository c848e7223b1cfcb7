/*
 * Only stores the most recently awakened instance in main.
 */
using UnityEngine;

public class BerryStoreAssistant : MonoBehaviour
{
	public static BerryStoreAssistant main;

	protected virtual void Awake()
	{
		main = this;
	}
}
