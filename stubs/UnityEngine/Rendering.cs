// Stand-in for the Unity engine (a host program, not rebuilt): camera and plain render/animation data (nothing is drawn).
using System;

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin;

		public Ray(Vector3 origin)
		{
			this.origin = origin;
		}
	}

	// Orthographic, looking along +z; the view is the camera's position +- orthographicSize (times aspect).
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		const float NearClipPlane = 0.3f;

		public static Camera main
		{
			get
			{
				foreach (Object o in EngineLoop.FindActive(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (c.enabled && c.gameObject.tag == "MainCamera")
					{
						return c;
					}
				}
				return null;
			}
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(
				c.x + (p.x / Screen.width * 2f - 1f) * orthographicSize * aspect,
				c.y + (p.y / Screen.height * 2f - 1f) * orthographicSize,
				c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(
				((p.x - c.x) / (orthographicSize * aspect) + 1f) / 2f * Screen.width,
				((p.y - c.y) / orthographicSize + 1f) / 2f * Screen.height,
				p.z - c.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 s = WorldToScreenPoint(p);
			return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, NearClipPlane)));
		}
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public sealed class Sprite : Object
	{
		Texture2D tex;
		Rect area;

		Sprite()
		{
		}

		/// <summary>
		/// The pivot and pixelsPerUnit arguments are ignored here. Unity uses them to place the
		/// sprite's pivot and to size its bounds.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			Sprite s = new Sprite();
			s.tex = texture;
			s.area = rect;
			return s;
		}

		public Texture2D texture { get { return tex; } }
		public Rect textureRect { get { return area; } }
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Vector2 mainTextureScale = new Vector2(1f, 1f);
		public Vector2 mainTextureOffset = Vector2.zero;
		public Color color = Color.white;

		public Material()
		{
		}

		public Material(Material source)
		{
			mainTexture = source.mainTexture;
			mainTextureScale = source.mainTextureScale;
			mainTextureOffset = source.mainTextureOffset;
			color = source.color;
			name = source.name;
		}
	}

	public class Renderer : Component
	{
		Material shared;
		bool instanced;

		public string sortingLayerName = "Default";
		public int sortingLayerID;
		public int sortingOrder;

		// As Unity: the first access makes this renderer's own copy.
		public Material material
		{
			get
			{
				if (!instanced)
				{
					shared = shared != null ? new Material(shared) : new Material();
					instanced = true;
				}
				return shared;
			}
			set
			{
				shared = value;
				instanced = true;
			}
		}

		internal override void CopyBuiltIn(Component from, Func<object, object> remap)
		{
			instanced = false;
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Animator : Behaviour
	{
		/// <summary>
		/// The body is empty, so nothing changes. Unity switches the animator to the named state.
		/// </summary>
		public void Play(string stateName)
		{
		}
	}

	// Play(name) plays for a simulated 0.3 s of game time.
	public class Animation : Behaviour
	{
		const float ClipLength = 0.3f;
		float playingUntil = -1f;

		public bool isPlaying { get { return Time.time < playingUntil; } }

		/// <summary>
		/// This returns true for any name. Unity returns false when no clip of that name can be
		/// played.
		/// </summary>
		public bool Play(string animation)
		{
			playingUntil = Time.time + ClipLength;
			return true;
		}
	}

	public class ParticleSystem : Component
	{
	}

	public sealed class AudioClip : Object
	{
		float seconds;

		AudioClip()
		{
		}

		public float length { get { return seconds; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip c = new AudioClip();
			c.name = name;
			c.seconds = frequency > 0 ? (float)lengthSamples / frequency : 0f;
			return c;
		}
	}
}
