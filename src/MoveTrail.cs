using UnityEngine;

// A crushed piece's trail flying to its target on the top bar, then back to its pool.
public class MoveTrail : MonoBehaviour
{
	public FastPool fastPool;

	public Transform target;

	public float speed = 6f;

	public float lifeTime = 1.5f;

	float age;

	void OnEnable()
	{
		age = 0f;
	}

	void Update()
	{
		age += Time.deltaTime;
		if (target == null || age >= lifeTime)
		{
			Done();
			return;
		}
		transform.position = Vector3.Lerp(transform.position, target.position, Mathf.Min(1f, Time.deltaTime * speed));
		if ((transform.position - target.position).magnitude < 0.05f)
		{
			Done();
		}
	}

	void Done()
	{
		target = null;
		if (fastPool != null)
		{
			fastPool.FastDestroy(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
