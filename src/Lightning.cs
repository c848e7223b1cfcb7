/*
 * CreateLightningBurstBomb spawns count bolts (at least one) from the prefab or a bare object and
 * returns the first. Each bolt then moves itself from start to end over duration with a little
 * random jitter. It destroys itself when time runs out or either end is gone.
 */
using UnityEngine;

// A lightning from one transform to another for a moment (the "Lightning" prefab when the scene gives one).
public class Lightning : MonoBehaviour
{
	public Transform start;
	public Transform end;
	public float duration = 0.3f;
	public float distortion = 1f;

	float age;

	public static Lightning CreateLightningBurstBomb(int count, Transform start, Transform end, Color color, float duration, float distortion)
	{
		GameObject prefab = ContentAssistant.main ? ContentAssistant.main.GetPrefab("Lightning") : null;
		Lightning first = null;
		for (int i = 0; i < Mathf.Max(1, count); i++)
		{
			GameObject go = prefab ? (GameObject)Instantiate(prefab) : new GameObject("Lightning");
			go.SetActive(true);
			Lightning lightning = go.GetComponent<Lightning>();
			if (!lightning)
			{
				lightning = go.AddComponent<Lightning>();
			}
			lightning.start = start;
			lightning.end = end;
			lightning.duration = duration;
			lightning.distortion = distortion;
			if (start)
			{
				go.transform.position = start.position;
			}
			if (!first)
			{
				first = lightning;
			}
		}
		return first;
	}

	void Update()
	{
		age += Time.deltaTime;
		if (age >= duration || !start || !end)
		{
			Destroy(gameObject);
			return;
		}
		// With distortion 1, the jitter is at most 0.01 units on each axis.
		Vector3 jitter = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * distortion * 0.01f;
		// age/duration runs from 0 to 1, so 0.15 s into a 0.3 s bolt it is halfway.
		transform.position = Vector3.Lerp(start.position, end.position, age / duration) + jitter;
	}
}
