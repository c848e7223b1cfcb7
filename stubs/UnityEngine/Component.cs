// Stand-in for the Unity engine (a host program, not rebuilt): Component and Behaviour.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		/// <summary>
		/// After this component is destroyed it still returns its object's Transform, where Unity
		/// throws MissingReferenceException; it is null only while no object is attached.
		/// </summary>
		public Transform transform { get { return go != null ? go.transform : null; } }

		public override string name
		{
			get { return go != null ? go.name : base.name; }
			set
			{
				if (go != null)
				{
					go.name = value;
				}
			}
		}

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }


		// Built-in components copy their own state when their object is instantiated.
		internal virtual void CopyBuiltIn(Component from, Func<object, object> remap)
		{
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value)
				{
					return;
				}
				enabledFlag = value;
				if (this is MonoBehaviour)
				{
					EngineLoop.Refresh((MonoBehaviour)this);
				}
			}
		}
	}
}
