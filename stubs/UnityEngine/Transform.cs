// Stand-in for the Unity engine (a host program, not rebuilt): Transform and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	// World = parent's TransformPoint of (localRotation * (localScale * p) + localPosition), up to the root.
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal void TakeOver(Transform old)
		{
			localPosition = old.localPosition;
			localRotation = old.localRotation;
			localScale = old.localScale;
			children = old.children;
			foreach (Transform c in children)
			{
				c.parentTransform = this;
			}
			parentTransform = old.parentTransform;
			if (parentTransform != null)
			{
				parentTransform.children[parentTransform.children.IndexOf(old)] = this;
			}
			old.children = new List<Transform>();
			old.parentTransform = null;
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			// Scales are multiplied axis by axis with rotation ignored, so under a rotated,
			// non-uniformly scaled parent this can differ from Unity's lossyScale.
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = localRotation * Vector3.Scale(localScale, p) + localPosition;
			return parentTransform == null ? q : parentTransform.TransformPoint(q);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = (parentTransform == null ? p : parentTransform.InverseTransformPoint(p)) - localPosition;
			q = Quaternion.Inverse(localRotation) * q;
			return new Vector3(Div(q.x, localScale.x), Div(q.y, localScale.y), Div(q.z, localScale.z));
		}

		static float Div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentTransform != null)
				{
					t = t.parentTransform;
				}
				return t;
			}
		}

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			if (parentTransform != null)
			{
				parentTransform.children.Remove(this);
			}
			parentTransform = p;
			if (p != null)
			{
				p.children.Add(this);
			}
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			EngineLoop.RefreshTree(gameObject);
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		// A child by name, or a path of names separated by '/'.
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				if (part.Length == 0)
				{
					continue;
				}
				Transform found = null;
				foreach (Transform c in t.children)
				{
					if (c.name == part && !c.destroyed)
					{
						found = c;
						break;
					}
				}
				if (found == null)
				{
					return null;
				}
				t = found;
			}
			return t;
		}

		public Transform FindChild(string n) { return Find(n); }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public class RectTransform : Transform
	{
		Vector2 minAnchor = new Vector2(0.5f, 0.5f);
		Vector2 maxAnchor = new Vector2(0.5f, 0.5f);
		Vector2 pivotPoint = new Vector2(0.5f, 0.5f);
		Vector2 size = new Vector2(100f, 100f);

		public Vector2 anchorMin
		{
			get { return minAnchor; }
			set { Keep(() => minAnchor = value); }
		}

		public Vector2 anchorMax
		{
			get { return maxAnchor; }
			set { Keep(() => maxAnchor = value); }
		}

		public Vector2 pivot
		{
			get { return pivotPoint; }
			set { Keep(() => pivotPoint = value); }
		}

		public Vector2 sizeDelta
		{
			get { return size; }
			set { Keep(() => size = value); }
		}

		// The pivot's position relative to the anchors' reference point in the parent's rect.
		public Vector2 anchoredPosition
		{
			get { return (Vector2)localPosition - AnchorReference(); }
			set
			{
				Vector2 a = AnchorReference() + value;
				localPosition = new Vector3(a.x, a.y, localPosition.z);
			}
		}

		void Keep(System.Action change)
		{
			Vector2 a = anchoredPosition;
			change();
			anchoredPosition = a;
		}

		Vector2 AnchorReference()
		{
			RectTransform p = parentTransform as RectTransform;
			if (p == null)
			{
				return Vector2.zero;
			}
			Rect r = p.rect;
			return new Vector2(
				r.x + r.width * Mathf.Lerp(minAnchor.x, maxAnchor.x, pivotPoint.x),
				r.y + r.height * Mathf.Lerp(minAnchor.y, maxAnchor.y, pivotPoint.y));
		}

		public Rect rect
		{
			get
			{
				Vector2 s = size;
				RectTransform p = parentTransform as RectTransform;
				if (p != null)
				{
					Rect r = p.rect;
					s = new Vector2(r.width * (maxAnchor.x - minAnchor.x) + size.x, r.height * (maxAnchor.y - minAnchor.y) + size.y);
				}
				else if (GetComponent<Canvas>() != null)
				{
					s = Canvas.ScreenSize(this);
				}
				return new Rect(-pivotPoint.x * s.x, -pivotPoint.y * s.y, s.x, s.y);
			}
		}

		internal override void CopyBuiltIn(Component from, System.Func<object, object> remap)
		{
			RectTransform o = (RectTransform)from;
			minAnchor = o.minAnchor;
			maxAnchor = o.maxAnchor;
			pivotPoint = o.pivotPoint;
			size = o.size;
		}
	}
}
