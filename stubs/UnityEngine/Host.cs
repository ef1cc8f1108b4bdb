// Stand-in for the Unity player loop: the host's hook (no Unity API) that runs frames, delivers messages and resets between runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static float FrameTime = 1 / 30f;
		public static Action<string> LevelBuilder;
		public static bool Quitting;
		public static List<Exception> Exceptions = new List<Exception>();

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<double> destroyDue = new List<double>();
		static Dictionary<Type, Dictionary<string, List<MethodInfo>>> methods = new Dictionary<Type, Dictionary<string, List<MethodInfo>>>();

		// The scene's root objects in creation order.
		public static GameObject[] Roots
		{
			get { return objects.FindAll(g => !g.destroyed && g.transform.parent == null).ToArray(); }
		}

		public static void Frame()
		{
			Frame(FrameTime);
		}

		public static void Frame(float dt)
		{
			Time.Advance(dt);
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (!b.started && b.awoken && !b.destroyed && b.isActiveAndEnabled)
				{
					b.started = true;
					Message(b, "Start");
				}
			}
			// This stub has no real physics step: each frame it moves non-kinematic bodies by
			// velocity times deltaTime. There is no gravity, no collision and no FixedUpdate
			// message, while Unity runs these at its fixed timestep.
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
			{
				if (!body.isKinematic)
					body.transform.position += body.velocity * Time.deltaTime;
			}
			Each("Update");
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.Ready)
					co.Step();
			}
			// No OnGUI or rendering pass runs in this stub, so WaitForEndOfFrame routines resume
			// straight after LateUpdate. In Unity they resume after the frame is rendered.
			Each("LateUpdate");
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.endOfFrame && !co.done)
					co.Step();
			}
			List<Object> due = new List<Object>();
			for (int i = 0; i < destroyQueue.Count; i++)
			{
				if (destroyDue[i] <= Time.now + 1e-6)
				{
					due.Add(destroyQueue[i]);
					destroyQueue.RemoveAt(i);
					destroyDue.RemoveAt(i);
					i--;
				}
			}
			foreach (Object o in due)
				Object.DestroyImmediate(o);
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
			for (int i = 0; i < frames; i++)
				Frame();
		}

		// OnApplicationPause to every behaviour of the active objects.
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (!b.destroyed && b.gameObject.activeInHierarchy)
					Send(b, "OnApplicationPause", true, paused);
			}
		}

		// Destroys every object and asset, and brings time, settings and the saved prefs back to a fresh start.
		public static void Reset()
		{
			foreach (GameObject g in Roots)
				Object.DestroyImmediate(g);
			Resources.Clear();
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			destroyDue.Clear();
			Time.Reset();
			Quitting = false;
			Exceptions.Clear();
			Application.loadedLevelName = "";
			PlayerPrefs.Reload();
		}

		internal static void Report(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null)
				e = e.InnerException;
			Debug.LogException(e);
			Exceptions.Add(e);
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.started && !b.destroyed && b.isActiveAndEnabled)
					Message(b, message);
			}
		}

		// Register a tree Instantiate made.
		internal static void Add(GameObject root)
		{
			List<GameObject> tree = new List<GameObject>();
			root.Collect(tree);
			foreach (GameObject g in tree)
			{
				objects.Add(g);
				foreach (Component c in g.components)
				{
					if (c is MonoBehaviour)
						behaviours.Add((MonoBehaviour)c);
				}
			}
		}

		// Brings the messages of a tree in line with its activity: Awake once when first active,
		// OnEnable / OnDisable on each change; an inactive object's coroutines stop.
		internal static void Sync(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
				Sync(g, c);
			foreach (Transform child in g.transform.children.ToArray())
				Sync(child.gameObject);
		}

		internal static void Sync(GameObject g, Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.destroyed)
				return;
			if (g.activeInHierarchy && !b.awoken)
			{
				b.awoken = true;
				Message(b, "Awake");
			}
			Refresh(b);
			if (!g.activeInHierarchy)
				b.StopAllCoroutines();
		}

		internal static void Refresh(MonoBehaviour b)
		{
			if (b.destroyed)
				return;
			bool on = b.awoken && b.enabled && b.gameObject.activeInHierarchy;
			if (on && !b.enableCalled)
			{
				b.enableCalled = true;
				Message(b, "OnEnable");
			}
			else if (!on && b.enableCalled)
			{
				b.enableCalled = false;
				Message(b, "OnDisable");
			}
		}

		// The first steps of destroying a component: OnDisable and its coroutines stop, then OnDestroy.
		internal static void Disable(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.destroyed)
				return;
			if (b.enableCalled)
			{
				b.enableCalled = false;
				Message(b, "OnDisable");
			}
			b.StopAllCoroutines();
		}

		internal static void Ending(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && !b.destroyed && b.awoken)
				Message(b, "OnDestroy");
		}

		internal static void Message(Component c, string name)
		{
			Send(c, name, false, null);
		}

		// Calls the component's method of that name (any access) if it has one; a parameterless
		// method also takes a call with an argument. False when it has none.
		internal static bool Send(Component c, string name, bool hasArg, object value)
		{
			MethodInfo chosen = null;
			foreach (MethodInfo m in Methods(c.GetType(), name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0 && chosen == null)
					chosen = m;
				else if (ps.Length == 1 && hasArg && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
				{
					chosen = m;
					break;
				}
			}
			if (chosen == null)
				return false;
			try
			{
				object result = chosen.Invoke(c, chosen.GetParameters().Length == 1 ? new object[] { value } : null);
				if (result is IEnumerator && c is MonoBehaviour)
					((MonoBehaviour)c).StartCoroutine((IEnumerator)result);
			}
			catch (Exception e)
			{
				Report(e);
			}
			return true;
		}

		static List<MethodInfo> Methods(Type type, string name)
		{
			Dictionary<string, List<MethodInfo>> byName;
			if (!methods.TryGetValue(type, out byName))
			{
				byName = new Dictionary<string, List<MethodInfo>>();
				methods[type] = byName;
			}
			List<MethodInfo> found;
			if (!byName.TryGetValue(name, out found))
			{
				found = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					{
						if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
							found.Add(m);
					}
				}
				byName[name] = found;
			}
			return found;
		}
	}
}
