// Stand-ins for the engine's other components the scripts touch: Camera, Animator,
// ParticleSystem, Renderer, SpriteRenderer and Sprite. No renderer: they keep their state.

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public int cullingMask = -1;

		/// <summary>
		/// The first enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
				{
					if (c.enabled && c.tag == "MainCamera")
					{
						return c;
					}
				}
				return null;
			}
		}

		public int pixelWidth
		{
			get { return Screen.width; }
		}

		public int pixelHeight
		{
			get { return Screen.height; }
		}

		public float aspect
		{
			get { return (float)Screen.width / (float)Screen.height; }
		}
	}

	public class Animator : Behaviour
	{
		/// <summary>
		/// Host-only: the state last played.
		/// </summary>
		public string currentState { get; private set; }

		public void Play(string stateName)
		{
			currentState = stateName;
		}

		// No animation runs here, so its parameters change nothing.
		public void SetBool(string name, bool value) { }
		public void SetFloat(string name, float value) { }
	}

	public class ParticleSystem : Component
	{
		public float time;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void Clear()
		{
		}
	}

	public class Renderer : Component
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class Sprite : Object
	{
		private Bounds mBounds;

		/// <summary>
		/// Host-only: a blank sprite of the given size in world units.
		/// </summary>
		public Sprite(float width, float height)
		{
			mBounds = new Bounds(Vector3.zero, new Vector3(width, height, 0f));
		}

		public Bounds bounds
		{
			get { return mBounds; }
		}
	}
}
