// Stand-in for the object-pool plugin: one pool per prefab reusing deactivated instances.
using System.Collections.Generic;
using UnityEngine;

public class FastPool
{
	public readonly GameObject prefab;
	readonly Stack<GameObject> free = new Stack<GameObject>();

	public FastPool(GameObject prefab) { this.prefab = prefab; }

	GameObject Take()
	{
		while (free.Count > 0)
		{
			GameObject go = free.Pop();
			if (go != null)
				return go;
		}
		return null;
	}

	public GameObject FastInstantiate(Vector3 position, Quaternion rotation)
	{
		GameObject go = Take();
		if (go == null)
			go = (GameObject)Object.Instantiate(prefab, position, rotation);
		else
		{
			go.transform.position = position;
			go.transform.rotation = rotation;
		}
		go.SetActive(true);
		return go;
	}

	public GameObject FastInstantiate(Transform parent)
	{
		GameObject go = Take();
		if (go == null)
			go = (GameObject)Object.Instantiate(prefab);
		go.transform.SetParent(parent, false);
		go.SetActive(true);
		return go;
	}

	public void FastDestroy(GameObject go)
	{
		if (go == null || free.Contains(go))
			return;
		go.SetActive(false);
		free.Push(go);
	}
}

public static class FastPoolManager
{
	static readonly Dictionary<GameObject, FastPool> pools = new Dictionary<GameObject, FastPool>(ReferenceEqualityComparer.Instance);

	public static FastPool GetPool(GameObject prefab)
	{
		FastPool pool;
		if (!pools.TryGetValue(prefab, out pool))
		{
			pool = new FastPool(prefab);
			pools[prefab] = pool;
		}
		return pool;
	}
}
