using System.Collections.Generic;
using UnityEngine;

// The prefabs of the scene (chips, slots, blockers, effects), found by name.
public abstract class ContentAssistant : MonoBehaviour
{
	public static ContentAssistant main;

	public List<GameObject> prefabs = new List<GameObject>();

	protected virtual void Awake()
	{
		main = this;
	}

	public GameObject GetPrefab(string prefabName)
	{
		foreach (GameObject prefab in prefabs)
		{
			if (prefab && prefab.name == prefabName)
			{
				return prefab;
			}
		}
		return null;
	}
}
