// Stand-in for the Unity engine (a host program, not rebuilt): UnityEvent, Canvas and the UI components (nothing is drawn).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public abstract class UnityEventBase
	{
	}

	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveAllListeners() { listeners.Clear(); }

		public void Invoke()
		{
			foreach (UnityAction a in listeners.ToArray())
			{
				a();
			}
		}
	}
}

namespace UnityEngine
{
	// A root canvas covers the screen, divided by its CanvasScaler's scale.
	[RequireComponent(typeof(RectTransform))]
	public class Canvas : Behaviour
	{
		internal static Vector2 ScreenSize(RectTransform rt)
		{
			UnityEngine.UI.CanvasScaler scaler = rt.GetComponent<UnityEngine.UI.CanvasScaler>();
			float scale = scaler != null ? scaler.Scale() : 1f;
			return new Vector2(Screen.width / scale, Screen.height / scale);
		}
	}
}

namespace UnityEngine.UI
{
	/// <summary>
	/// This stub has no scale mode and always scales with screen size, whereas Unity's CanvasScaler
	/// defaults to a constant pixel size.
	/// </summary>
	[RequireComponent(typeof(Canvas))]
	public class CanvasScaler : MonoBehaviour
	{
		public Vector2 referenceResolution = new Vector2(800f, 600f);
		public float matchWidthOrHeight;

		// Scale with screen size, matching width or height (logarithmic blend).
		internal float Scale()
		{
			if (referenceResolution.x <= 0f || referenceResolution.y <= 0f)
			{
				return 1f;
			}
			double w = Math.Log(Screen.width / referenceResolution.x, 2);
			double h = Math.Log(Screen.height / referenceResolution.y, 2);
			return (float)Math.Pow(2, w + (h - w) * matchWidthOrHeight);
		}
	}

	[RequireComponent(typeof(RectTransform))]
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class MaskableGraphic : Graphic
	{
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
	}

	public class Text : MaskableGraphic
	{
		public string text = "";
	}

	public class Selectable : MonoBehaviour
	{
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Slider : Selectable
	{
	}

	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : MonoBehaviour
	{
		public RectTransform content;
		public Vector2 velocity;
	}

	[RequireComponent(typeof(RectTransform))]
	public class LayoutGroup : MonoBehaviour
	{
	}

	public class GridLayoutGroup : LayoutGroup
	{
	}

	[RequireComponent(typeof(RectTransform))]
	public class LayoutElement : MonoBehaviour
	{
		public float minWidth = -1f;
		public float minHeight = -1f;
		public float preferredWidth = -1f;
		public float preferredHeight = -1f;
	}
}
