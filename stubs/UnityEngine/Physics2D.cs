// Stand-in for the Unity engine (a host program, not rebuilt): 2D colliders and the point raycast.
using System;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		internal virtual bool Contains(Vector2 p)
		{
			return false;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);

		internal override bool Contains(Vector2 p)
		{
			Vector3 c = transform.position;
			Vector3 s = transform.lossyScale;
			return Math.Abs(p.x - c.x) <= Math.Abs(size.x * s.x) / 2f && Math.Abs(p.y - c.y) <= Math.Abs(size.y * s.y) / 2f;
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;

		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics2D
	{
		// The active collider containing origin (the last created wins); the direction is not followed.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity)
		{
			RaycastHit2D hit = new RaycastHit2D();
			foreach (Object o in EngineLoop.FindActive(typeof(Collider2D)))
			{
				Collider2D c = (Collider2D)o;
				if (c.enabled && c.Contains(origin))
				{
					hit.collider = c;
				}
			}
			return hit;
		}
	}
}
