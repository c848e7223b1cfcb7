using UnityEngine;

// A one-shot effect that goes after its lifetime.
public class ParticleEffect : MonoBehaviour
{
	public float lifetime = 2f;

	void Start()
	{
		Destroy(gameObject, lifetime);
	}
}
