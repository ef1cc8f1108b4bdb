// Stand-in for the Unity engine's GameObject: a named node with a Transform and components, activation and messages by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool isAsset;
		internal bool keep;
		Transform trans;

		public int layer;
		/// <summary>
		/// Any string is accepted as a tag in this stub, while Unity rejects a tag not defined in
		/// its tag manager. Any int is also taken as a layer, while Unity only accepts layers 0 to
		/// 31.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, new Type[0])
		{
		}

		public GameObject(string name, params Type[] components) : this(name, false)
		{
			Host.objects.Add(this);
			foreach (Type type in components)
				AddComponent(type);
		}

		// Not in the scene: an asset, or a copy Instantiate is still filling.
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			trans = new Transform();
			Attach(trans);
		}

		public Transform transform
		{
			get { return trans; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get { return !isAsset && ActiveChain; }
		}

		// Active by its own flags and its parents' (assets included).
		internal bool ActiveChain
		{
			get { return !destroyed && active && (trans.parent == null || trans.parent.gameObject.ActiveChain); }
		}

		public void SetActive(bool value)
		{
			if (value == active)
				return;
			active = value;
			if (!isAsset)
				Host.Sync(this);
		}

		internal void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
		}

		// This object and every descendant, parents first.
		internal void Collect(List<GameObject> list)
		{
			list.Add(this);
			foreach (Transform child in trans.children)
				child.gameObject.Collect(list);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type needed in new Type[] { require.m_Type0, require.m_Type1, require.m_Type2 })
				{
					if (needed != null && !needed.IsAbstract && GetComponent(needed) == null)
						AddComponent(needed);
				}
			}
			Component c = (Component)Object.Create(type);
			Attach(c);
			if (!isAsset)
			{
				if (c is MonoBehaviour)
					Host.behaviours.Add((MonoBehaviour)c);
				Host.Sync(this, c);
			}
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component[] GetComponents(Type type)
		{
			return Find(type, false, false).ToArray();
		}

		public T[] GetComponents<T>()
		{
			return Found<T>(Find(typeof(T), false, false));
		}

		public Component GetComponentInChildren(Type type)
		{
			List<Component> found = Find(type, true, false);
			return found.Count > 0 ? found[0] : null;
		}

		public T GetComponentInChildren<T>()
		{
			return (T)(object)GetComponentInChildren(typeof(T));
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			return Find(type, true, includeInactive).ToArray();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return Found<T>(Find(typeof(T), true, includeInactive));
		}

		List<Component> Find(Type type, bool children, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			if (!children)
			{
				foreach (Component c in components)
				{
					if (type.IsInstanceOfType(c))
						found.Add(c);
				}
				return found;
			}
			List<GameObject> tree = new List<GameObject>();
			Collect(tree);
			foreach (GameObject g in tree)
			{
				if (!includeInactive && !g.ActiveChain)
					continue;
				foreach (Component c in g.components)
				{
					if (type.IsInstanceOfType(c))
						found.Add(c);
				}
			}
			return found;
		}

		static T[] Found<T>(List<Component> list)
		{
			T[] result = new T[list.Count];
			for (int i = 0; i < list.Count; i++)
				result[i] = (T)(object)list[i];
			return result;
		}

		public void SendMessage(string methodName)
		{
			Send(methodName, false, null, SendMessageOptions.RequireReceiver, 0);
		}

		public void SendMessage(string methodName, object value)
		{
			Send(methodName, true, value, SendMessageOptions.RequireReceiver, 0);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			Send(methodName, false, null, options, 0);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Send(methodName, true, value, options, 0);
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options)
		{
			Send(methodName, false, null, options, 1);
		}

		public void BroadcastMessage(string methodName)
		{
			Send(methodName, false, null, SendMessageOptions.RequireReceiver, 2);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			Send(methodName, false, null, options, 2);
		}

		// direction: 0 this object, 1 this and its parents, 2 this and its descendants.
		void Send(string methodName, bool hasArg, object value, SendMessageOptions options, int direction)
		{
			List<GameObject> targets = new List<GameObject>();
			if (direction == 2)
				Collect(targets);
			else
				targets.Add(this);
			if (direction == 1)
			{
				for (Transform t = trans.parent; t != null; t = t.parent)
					targets.Add(t.gameObject);
			}
			bool received = false;
			foreach (GameObject g in targets)
			{
				if (!g.activeInHierarchy)
					continue;
				foreach (Component c in g.components.ToArray())
				{
					if (Host.Send(c, methodName, hasArg, value))
						received = true;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// An active object's name, or a path of names from it ("root/child/grandchild").
		public static GameObject Find(string name)
		{
			string[] parts = name.Trim('/').Split(new char[] { '/' }, 2);
			foreach (GameObject g in Host.objects.ToArray())
			{
				if (!g.activeInHierarchy || g.name != parts[0])
					continue;
				if (parts.Length == 1)
					return g;
				Transform t = g.transform.Find(parts[1]);
				if (t != null && t.gameObject.activeInHierarchy)
					return t.gameObject;
			}
			return null;
		}
	}
}
