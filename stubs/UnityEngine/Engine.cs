// Stand-in for the game engine (UnityEngine): the frame loop, messages, Instantiate and Destroy,
// and the small entry (EngineHost) through which the console host drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class GUIRecord
	{
		public string text;
		public Rect rect;
		public int depth;
		public string kind;
		public Color color;
	}

	// What the host calls: one frame at a time, scene unload, level and quit requests, GUI output.
	public static class EngineHost
	{
		public static int PendingLevel = -1;
		public static bool QuitRequested;
		public static List<GUIRecord> Drawn = new List<GUIRecord>();

		public static void Step(float deltaTime)
		{
			Engine.Step(deltaTime);
		}

		public static void UnloadScene()
		{
			foreach (GameObject go in Engine.s_Objects.ToArray())
			{
				Engine.DestroyNow(go);
			}
			Engine.s_Objects.Clear();
			Engine.s_Destroy.Clear();
			Engine.s_Contacts.Clear();
			PendingLevel = -1;
		}
	}

	internal static class Engine
	{
		internal static List<GameObject> s_Objects = new List<GameObject>();
		internal static List<Object> s_Destroy = new List<Object>();
		internal static HashSet<long> s_Contacts = new HashSet<long>();
		internal static Dictionary<long, Collider[]> s_ContactPairs = new Dictionary<long, Collider[]>();
		internal static bool s_InFrame;
		static Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
		const BindingFlags ALL = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal static Transform TransformOf(Object o)
		{
			return o is GameObject ? ((GameObject)o).transform : ((Component)o).transform;
		}

		static MethodInfo Method(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (!s_Methods.TryGetValue(key, out m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
				{
					foreach (MethodInfo candidate in t.GetMethods(ALL | BindingFlags.DeclaredOnly))
					{
						if (candidate.Name == name && candidate.GetParameters().Length <= 1)
						{
							m = candidate;
							break;
						}
					}
				}
				s_Methods[key] = m;
			}
			return m;
		}

		// Calls a message on one behaviour, with its argument when the method takes one. An error
		// thrown in it is logged, and the other behaviours and frames go on.
		internal static bool Call(Component c, string name, object arg)
		{
			MethodInfo m = Method(c.GetType(), name);
			if (m == null)
			{
				return false;
			}
			object[] args = m.GetParameters().Length == 1 ? new object[] { arg } : new object[0];
			try
			{
				m.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
			return true;
		}

		internal static bool Send(GameObject go, string name, object arg, bool enabledOnly)
		{
			bool received = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c is MonoBehaviour && !c.m_Destroyed && (!enabledOnly || ((MonoBehaviour)c).enabled))
				{
					received |= Call(c, name, arg);
				}
			}
			return received;
		}

		internal static void OnAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			// Outside Step the Awake waits for the next frame's loop, where Unity calls Awake at
			// once on AddComponent to an active object.
			if (mb != null && s_InFrame && c.gameObject.activeInHierarchy)
			{
				mb.m_Awoken = true;
				Call(mb, "Awake", null);
			}
		}

		internal static void AwakeHierarchy(GameObject go)
		{
			if (!s_InFrame)
			{
				return;
			}
			foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>())
			{
				if (!mb.m_Awoken)
				{
					mb.m_Awoken = true;
					Call(mb, "Awake", null);
				}
			}
		}

		internal static void Collect<T>(Transform t, bool includeInactive, List<T> list) where T : Component
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in t.gameObject.m_Components)
			{
				if (!c.m_Destroyed && c is T)
				{
					list.Add((T)c);
				}
			}
			foreach (Transform child in t.m_Children.ToArray())
			{
				Collect(child, includeInactive, list);
			}
		}

		static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (go.m_Destroyed || !go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.m_Destroyed)
					{
						list.Add(mb);
					}
				}
			}
			return list;
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour mb in LiveBehaviours())
			{
				if (mb.enabled && mb.m_Started && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
				{
					Call(mb, message, null);
				}
			}
		}

		internal static void Step(float deltaTime)
		{
			s_InFrame = true;
			Time.Advance(deltaTime);
			Input.BeginFrame();
			// Awake then Start for every behaviour not yet run, also those that later ones create.
			bool pending = true;
			while (pending)
			{
				pending = false;
				foreach (MonoBehaviour mb in LiveBehaviours())
				{
					if (!mb.m_Awoken)
					{
						mb.m_Awoken = true;
						pending = true;
						Call(mb, "Awake", null);
					}
				}
				foreach (MonoBehaviour mb in LiveBehaviours())
				{
					if (mb.enabled && mb.m_Awoken && !mb.m_Started && !mb.m_Destroyed)
					{
						mb.m_Started = true;
						pending = true;
						Call(mb, "Start", null);
					}
				}
			}
			// FixedUpdate runs once per Step whatever deltaTime is; Unity runs it on its fixed
			// timestep, so zero, one or several times in a frame.
			Each("FixedUpdate");
			Each("Update");
			Each("LateUpdate");
			// Trigger messages come after LateUpdate here; Unity sends them in its physics step,
			// before Update.
			Triggers();
			GUI.BeginFrame();
			// OnGUI is called once per Step; Unity calls it at least for layout and repaint each
			// frame, and again for input events.
			Each("OnGUI");
			EndOfFrame();
			s_InFrame = false;
		}

		// Plain box overlap between each moving CharacterController and each trigger collider.
		static void Triggers()
		{
			List<Collider> triggers = new List<Collider>();
			List<CharacterController> movers = new List<CharacterController>();
			foreach (GameObject go in s_Objects)
			{
				if (go.m_Destroyed || !go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.m_Components)
				{
					Collider col = c as Collider;
					if (col == null || col.m_Destroyed || !col.enabled)
					{
						continue;
					}
					if (col is CharacterController)
					{
						movers.Add((CharacterController)col);
					}
					else if (col.isTrigger)
					{
						triggers.Add(col);
					}
				}
			}
			HashSet<long> now = new HashSet<long>();
			foreach (CharacterController mover in movers)
			{
				foreach (Collider trigger in triggers)
				{
					if (trigger.gameObject == mover.gameObject || !mover.bounds.Intersects(trigger.bounds))
					{
						continue;
					}
					long key = ((long)mover.GetHashCode() << 32) | (uint)trigger.GetHashCode();
					now.Add(key);
					bool stay = s_Contacts.Contains(key);
					s_ContactPairs[key] = new Collider[] { mover, trigger };
					Contact(mover, trigger, stay ? "OnTriggerStay" : "OnTriggerEnter");
				}
			}
			foreach (long key in s_Contacts)
			{
				if (!now.Contains(key))
				{
					Collider[] pair = s_ContactPairs[key];
					s_ContactPairs.Remove(key);
					if (pair[0] != null && pair[1] != null)
					{
						Contact(pair[0], pair[1], "OnTriggerExit");
					}
				}
			}
			s_Contacts = now;
		}

		static void Contact(Collider mover, Collider trigger, string message)
		{
			// enabledOnly is true, so disabled scripts get no trigger message; Unity sends trigger
			// events to disabled MonoBehaviours too.
			Send(trigger.gameObject, message, mover, true);
			if (mover != null && trigger != null)
			{
				Send(mover.gameObject, message, trigger, true);
			}
		}

		static void EndOfFrame()
		{
			while (s_Destroy.Count > 0)
			{
				Object[] list = s_Destroy.ToArray();
				s_Destroy.Clear();
				foreach (Object o in list)
				{
					DestroyNow(o);
				}
			}
		}

		internal static void QueueDestroy(Object o)
		{
			if ((object)o != null && !s_Destroy.Contains(o))
			{
				s_Destroy.Add(o);
			}
		}

		internal static void DestroyNow(Object o)
		{
			// No OnDisable or OnDestroy message reaches the scripts of a destroyed object or
			// component here; Unity sends OnDestroy.
			if ((object)o == null || o.m_Destroyed)
			{
				return;
			}
			GameObject go = o as GameObject;
			if (go == null)
			{
				Component c = o as Component;
				if (c != null)
				{
					c.m_Destroyed = true;
					c.m_GameObject.m_Components.Remove(c);
				}
				return;
			}
			foreach (Transform child in go.transform.m_Children.ToArray())
			{
				DestroyNow(child.gameObject);
			}
			go.m_Destroyed = true;
			foreach (Component c in go.m_Components)
			{
				c.m_Destroyed = true;
			}
			Transform parent = go.transform.m_Parent;
			if (parent != null)
			{
				parent.m_Children.Remove(go.transform);
			}
			s_Objects.Remove(go);
		}

		// Copies a whole hierarchy; references inside it point at the copy.
		internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component[]> pairs = new List<Component[]>();
			bool wasInFrame = s_InFrame;
			s_InFrame = false;
			GameObject root = CloneObject(original, null, map, pairs);
			root.name = original.name + "(Clone)";
			root.transform.position = position;
			root.transform.rotation = rotation;
			foreach (Component[] pair in pairs)
			{
				CopyFields(pair[0], pair[1], map);
			}
			s_InFrame = wasInFrame;
			// Awake runs here only when Instantiate is called inside Step, otherwise it waits for
			// the next frame; Unity runs it before Instantiate returns.
			if (root.activeInHierarchy)
			{
				AwakeHierarchy(root);
			}
			return root;
		}

		static GameObject CloneObject(GameObject original, Transform parent, Dictionary<Object, Object> map, List<Component[]> pairs)
		{
			GameObject copy = new GameObject(original.name);
			copy.layer = original.layer;
			copy.tag = original.tag;
			copy.m_ActiveSelf = original.m_ActiveSelf;
			map[original] = copy;
			Transform t = copy.transform;
			map[original.transform] = t;
			t.m_Parent = parent;
			if (parent != null)
			{
				parent.m_Children.Add(t);
			}
			t.m_LocalPosition = original.transform.m_LocalPosition;
			t.m_LocalRotation = original.transform.m_LocalRotation;
			t.localScale = original.transform.localScale;
			foreach (Component c in original.m_Components)
			{
				if (c is Transform || c.m_Destroyed)
				{
					continue;
				}
				Component cc = copy.AddComponent(c.GetType());
				map[c] = cc;
				pairs.Add(new Component[] { c, cc });
			}
			foreach (Transform child in original.transform.m_Children.ToArray())
			{
				CloneObject(child.gameObject, t, map, pairs);
			}
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType)
			{
				foreach (FieldInfo f in type.GetFields(ALL | BindingFlags.DeclaredOnly))
				{
					if (f.Name == "m_Awoken" || f.Name == "m_Started" || f.Name == "m_GameObject" || f.IsInitOnly)
					{
						continue;
					}
					// Scripts keep their serialized (public) fields; the engine's own keep all.
					bool engine = type.Assembly == typeof(Engine).Assembly;
					if (engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false))
					{
						f.SetValue(to, CopyValue(f.GetValue(from), map));
					}
				}
			}
			to.name = to.gameObject.name;
			to.OnCloned();
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : value;
			}
			if (value is Array)
			{
				Array source = (Array)value;
				Array copy = Array.CreateInstance(source.GetType().GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++)
				{
					copy.SetValue(CopyValue(source.GetValue(i), map), i);
				}
				return copy;
			}
			if (value is IList && value.GetType().IsGenericType)
			{
				IList source = (IList)value;
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in source)
				{
					copy.Add(CopyValue(item, map));
				}
				return copy;
			}
			// Any other reference, such as an instance of a [Serializable] class, is shared with
			// the original; Unity gives the copy its own instance.
			return value;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}
}
