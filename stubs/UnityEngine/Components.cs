// Stand-in for the game engine (UnityEngine): colliders, ray casts, camera, lights, renderers,
// sound and animation timing. No rendering, no physics simulation, no audio output.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// The box in world space that holds this collider.
		public virtual Bounds bounds
		{
			// A collider type without an override of its own gets a zero-size box at its position
			// here, so rays and triggers meet it only at that point; Unity gives the collider's
			// real extent.
			get { return new Bounds(transform.position, Vector3.zero); }
		}

		internal Bounds WorldBox(Vector3 center, Vector3 size)
		{
			Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
			Vector3 half = size * 0.5f;
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
				b.Encapsulate(transform.TransformPoint(center + corner));
			}
			return b;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get { return WorldBox(center, size); }
		}
	}

	public class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		public float height = 2f;
		public float radius = 0.5f;

		public override Bounds bounds
		{
			get { return WorldBox(center, new Vector3(radius * 2f, height, radius * 2f)); }
		}

		// Moves without collision: the stand-in has no physics.
		public void Move(Vector3 motion)
		{
			transform.position += motion;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;

		public Transform transform
		{
			get { return collider == null ? null : collider.transform; }
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		/// <summary>
		/// Rays are tested against each collider's world-aligned box rather than its shape, so a
		/// rotated BoxCollider is hit anywhere in the larger box around it; Unity tests the shape
		/// itself.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			Vector3 dir = direction.normalized;
			float best = distance;
			bool found = false;
			foreach (GameObject go in Engine.s_Objects)
			{
				if (go.m_Destroyed || !go.activeInHierarchy || ((1 << go.layer) & layerMask) == 0)
				{
					continue;
				}
				foreach (Component c in go.m_Components)
				{
					Collider col = c as Collider;
					float d;
					if (col != null && col.enabled && !col.m_Destroyed && col.bounds.IntersectRay(origin, dir, out d) && d <= best)
					{
						best = d;
						found = true;
						hit.collider = col;
						hit.distance = d;
						hit.point = origin + dir * d;
					}
				}
			}
			return found;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
		{
			return Raycast(origin, direction, out hit, distance, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, distance, layerMask);
		}
	}

	public enum RenderingPath
	{
		UsePlayerSettings,
		VertexLit,
		Forward,
		DeferredLighting
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
		public Color backgroundColor = Color.black;

		public float aspect
		{
			get { return (float)Screen.width / Screen.height; }
		}

		// The active camera tagged MainCamera, else the first active camera.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject go in Engine.s_Objects)
				{
					Camera cam = go.m_Destroyed || !go.activeInHierarchy ? null : go.GetComponent<Camera>();
					if (cam == null || !cam.enabled)
					{
						continue;
					}
					if (go.tag == "MainCamera")
					{
						return cam;
					}
					if (first == null)
					{
						first = cam;
					}
				}
				// With no enabled camera tagged MainCamera this falls back to the first active
				// one, where Unity returns null.
				return first;
			}
		}

	}

	public struct Plane
	{
		public Vector3 normal;
		public float distance;

		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			normal = inNormal.normalized;
			distance = -Vector3.Dot(normal, inPoint);
		}

		public float GetDistanceToPoint(Vector3 point)
		{
			return Vector3.Dot(normal, point) + distance;
		}
	}

	public static class GeometryUtility
	{
		// The six planes of the camera's view, normals pointing inward.
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			Transform t = camera.transform;
			Vector3 p = t.position;
			float halfV = camera.fieldOfView * 0.5f;
			float halfH = Mathf.Atan(Mathf.Tan(halfV * Mathf.Deg2Rad) * camera.aspect) * Mathf.Rad2Deg;
			Quaternion r = t.rotation;
			return new Plane[]
			{
				new Plane(r * (Quaternion.AngleAxis(-halfH, Vector3.up) * Vector3.right), p),
				new Plane(r * (Quaternion.AngleAxis(halfH, Vector3.up) * Vector3.left), p),
				new Plane(r * (Quaternion.AngleAxis(halfV, Vector3.right) * Vector3.up), p),
				new Plane(r * (Quaternion.AngleAxis(-halfV, Vector3.right) * Vector3.down), p),
				new Plane(t.forward, p + t.forward * camera.nearClipPlane),
				new Plane(-t.forward, p + t.forward * camera.farClipPlane)
			};
		}

		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			foreach (Plane plane in planes)
			{
				Vector3 c = bounds.center;
				Vector3 e = bounds.extents;
				float reach = Mathf.Abs(plane.normal.x) * e.x + Mathf.Abs(plane.normal.y) * e.y + Mathf.Abs(plane.normal.z) * e.z;
				if (plane.GetDistanceToPoint(c) + reach < 0f)
				{
					return false;
				}
			}
			return true;
		}
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();

		// A unit cube scaled and placed by the transform.
		public Bounds bounds
		{
			get
			{
				// Unity takes this box from the mesh, so it differs for any mesh that is not a
				// unit cube.
				Bounds b = new Bounds(transform.position, Vector3.zero);
				for (int i = 0; i < 8; i++)
				{
					b.Encapsulate(transform.TransformPoint(new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f)));
				}
				return b;
			}
		}

		internal override void OnCloned()
		{
			Material copy = new Material();
			copy.color = material.color;
			material = copy;
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class AudioListener : Behaviour
	{
	}

	public class AudioClip : Object
	{
		public float length;

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	// Tracks what plays and for how long, on the engine's clock.
	public class AudioSource : Behaviour
	{
		internal AudioClip m_Clip;
		public float volume = 1f;
		public bool loop;
		internal float m_StartTime = -1f;
		internal float m_PausedAt = -1f;
		internal List<float> m_OneShotEnds = new List<float>();

		public static List<AudioClip> s_PlayedAtPoint = new List<AudioClip>();

		// Another clip stops the source, as in the engine.
		public AudioClip clip
		{
			get { return m_Clip; }
			set
			{
				if (value != m_Clip)
				{
					Stop();
				}
				m_Clip = value;
			}
		}

		public bool isPlaying
		{
			get
			{
				if (m_StartTime >= 0f && m_PausedAt < 0f && clip != null && Time.time >= m_StartTime && (loop || Time.time < m_StartTime + clip.length))
				{
					return true;
				}
				foreach (float end in m_OneShotEnds)
				{
					if (Time.time < end)
					{
						return true;
					}
				}
				return false;
			}
		}

		public float time
		{
			get
			{
				if (m_StartTime < 0f || clip == null)
				{
					return 0f;
				}
				float t = (m_PausedAt >= 0f ? m_PausedAt : Time.time) - m_StartTime;
				return Mathf.Clamp(loop && clip.length > 0f ? Mathf.Repeat(t, clip.length) : t, 0f, clip.length);
			}
			set
			{
				m_StartTime = (m_PausedAt >= 0f ? m_PausedAt : Time.time) - value;
			}
		}

		public void Play()
		{
			Play(0ul);
		}

		// The delay is counted in samples at 44.1 kHz.
		public void Play(ulong delay)
		{
			float resume = m_PausedAt >= 0f ? m_PausedAt - m_StartTime : 0f;
			m_PausedAt = -1f;
			m_StartTime = Time.time + delay / 44100f - resume;
		}

		public void Pause()
		{
			if (isPlaying)
			{
				m_PausedAt = Time.time;
			}
		}

		public void Stop()
		{
			m_StartTime = -1f;
			m_PausedAt = -1f;
			m_OneShotEnds.Clear();
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			// volumeScale is ignored; only the end time is kept, for isPlaying, where Unity plays
			// the clip scaled by it.
			if (clip != null)
			{
				m_OneShotEnds.Add(Time.time + clip.length);
			}
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			PlayClipAtPoint(clip, position, 1f);
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			// Only records the clip; position and volume are ignored, where Unity makes a
			// temporary object with an AudioSource at that position.
			if (clip != null)
			{
				s_PlayedAtPoint.Add(clip);
			}
		}

		internal override void OnCloned()
		{
			m_OneShotEnds = new List<float>();
		}
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
	}

	public class AnimationState
	{
		public string name;
		public float length = 1f;
		public AnimationClip clip;
	}

	// Plays a clip for its length on the engine's clock; a clip never given a length lasts 1 s.
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		internal Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
		internal string m_Playing;
		internal float m_EndTime;

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				// An unknown name gets a new state of length 1 here; Unity returns null for a name
				// it holds no clip for.
				if (!m_States.TryGetValue(name, out state))
				{
					state = new AnimationState();
					state.name = name;
					m_States[name] = state;
				}
				return state;
			}
		}

		public void AddClip(AnimationClip clip, string name)
		{
			this[name].clip = clip;
			this[name].length = clip.length;
		}

		public bool Play()
		{
			return Play(clip != null ? clip.name : "");
		}

		public bool Play(string name)
		{
			AnimationState state = this[name];
			m_Playing = name;
			m_EndTime = Time.time + state.length;
			// Always true, even for a name no clip was added under; Unity returns false when it
			// cannot play the clip.
			return true;
		}

		public bool isPlaying
		{
			get { return m_Playing != null && Time.time < m_EndTime; }
		}

		public bool IsPlaying(string name)
		{
			return isPlaying && m_Playing == name;
		}

		public void Stop()
		{
			m_Playing = null;
		}

		public void Stop(string name)
		{
			if (m_Playing == name)
			{
				m_Playing = null;
			}
		}

		internal override void OnCloned()
		{
			Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
			foreach (KeyValuePair<string, AnimationState> pair in m_States)
			{
				AnimationState copy = new AnimationState();
				copy.name = pair.Value.name;
				copy.length = pair.Value.length;
				copy.clip = pair.Value.clip;
				states[pair.Key] = copy;
			}
			m_States = states;
		}
	}
}
