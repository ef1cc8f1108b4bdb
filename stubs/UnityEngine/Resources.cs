// Stand-in for the Unity engine's Resources: assets and prefabs read from Resources/<path>.json beside the program, cached by path.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		static Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static Dictionary<string, Type> types = new Dictionary<string, Type>();

		static string Root
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		// A prefab loaded as a component type gives that component of its root.
		public static Object Load(string path, Type type)
		{
			Object o = Read(path);
			if (o == null)
				return null;
			if (type.IsInstanceOfType(o))
				return o;
			GameObject g = o as GameObject;
			if (g != null && (typeof(Component).IsAssignableFrom(type) || type.IsInterface))
				return g.GetComponent(type);
			return null;
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		public static Object[] LoadAll(string folder)
		{
			return LoadAll(folder, typeof(Object));
		}

		// Every asset of the type in the folder and below, in path order.
		public static Object[] LoadAll(string folder, Type type)
		{
			List<Object> found = new List<Object>();
			string dir = Path.Combine(Root, folder);
			if (!Directory.Exists(dir))
				return found.ToArray();
			string[] files = Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories);
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string file in files)
			{
				string path = Path.GetRelativePath(Root, file).Replace('\\', '/');
				Object o = Load(path.Substring(0, path.Length - 5), type);
				if (o != null)
					found.Add(o);
			}
			return found.ToArray();
		}

		/// <summary>
		/// Unity's Resources has no such call: this destroys every cached asset and empties the
		/// cache, so the next Load reads its file again.
		/// </summary>
		internal static void Clear()
		{
			foreach (Object o in cache.Values)
				Object.DestroyImmediate(o);
			cache.Clear();
		}

		static Object Read(string path)
		{
			Object o;
			if (cache.TryGetValue(path, out o) && !o.destroyed)
				return o;
			string file = Path.Combine(Root, path + ".json");
			if (!File.Exists(file))
				return null;
			JsonDocumentOptions options = new JsonDocumentOptions();
			options.AllowTrailingCommas = true;
			options.CommentHandling = JsonCommentHandling.Skip;
			JsonElement json = JsonDocument.Parse(File.ReadAllText(file), options).RootElement;
			string name = Path.GetFileName(path);
			JsonElement typeName;
			if (!json.TryGetProperty("type", out typeName))
			{
				GameObject prefab = new GameObject(name, true);
				cache[path] = prefab;
				Build(prefab, json);
				return prefab;
			}
			Type type = FindType(typeName.GetString());
			if (type == null)
				return null;
			o = (Object)Object.Create(type);
			o.name = name;
			cache[path] = o;
			Fill(o, json);
			return o;
		}

		static void Build(GameObject g, JsonElement json)
		{
			JsonElement list;
			if (json.TryGetProperty("components", out list))
			{
				foreach (JsonElement entry in list.EnumerateArray())
				{
					Type type = FindType(entry.GetProperty("type").GetString());
					if (type == null)
						continue;
					Component c = type == typeof(Transform) ? g.transform : g.AddComponent(type);
					Fill(c, entry);
				}
			}
			if (json.TryGetProperty("children", out list))
			{
				foreach (JsonElement entry in list.EnumerateArray())
				{
					JsonElement childName;
					GameObject child = new GameObject(entry.TryGetProperty("name", out childName) ? childName.GetString() : "GameObject", true);
					child.transform.Attach(g.transform);
					Build(child, entry);
				}
			}
		}

		// Fields by name, public or private, declared anywhere up the type's bases.
		static void Fill(object target, JsonElement json)
		{
			foreach (JsonProperty p in json.EnumerateObject())
			{
				if (p.Name == "type")
					continue;
				FieldInfo field = null;
				// Unity fills only public fields and fields marked SerializeField, while this stub
				// sets any instance field whose name matches, private ones included.
				for (Type t = target.GetType(); t != null && field == null; t = t.BaseType)
					field = t.GetField(p.Name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (field == null)
				{
					// Unity silently drops stored data for a field that no longer exists, while
					// this stub logs a warning and goes on to the next key.
					Debug.LogWarning("Resources: " + target.GetType().Name + " has no field " + p.Name);
					continue;
				}
				field.SetValue(target, Value(p.Value, field.FieldType));
			}
		}

		static object Value(JsonElement json, Type type)
		{
			if (json.ValueKind == JsonValueKind.Null)
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type == typeof(string))
				return json.ValueKind == JsonValueKind.String ? json.GetString() : json.GetRawText();
			if (type.IsEnum)
				return json.ValueKind == JsonValueKind.String ? Enum.Parse(type, json.GetString(), true) : Enum.ToObject(type, json.GetInt64());
			if (type == typeof(bool))
				return json.GetBoolean();
			if (type.IsPrimitive || type == typeof(decimal))
				return Convert.ChangeType(json.ValueKind == JsonValueKind.String ? double.Parse(json.GetString(), CultureInfo.InvariantCulture) : json.GetDouble(), type, CultureInfo.InvariantCulture);
			if (typeof(Object).IsAssignableFrom(type))
				return Load(json.GetString(), type);
			if (type.IsArray)
			{
				Type element = type.GetElementType();
				Array array = Array.CreateInstance(element, json.GetArrayLength());
				int i = 0;
				foreach (JsonElement item in json.EnumerateArray())
					array.SetValue(Value(item, element), i++);
				return array;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (JsonElement item in json.EnumerateArray())
					list.Add(Value(item, type.GetGenericArguments()[0]));
				return list;
			}
			object value = Object.Create(type);
			Fill(value, json);
			return value;
		}

		// A type deriving from Object by its full name or, failing that, its short name, over every loaded assembly.
		static Type FindType(string name)
		{
			Type found;
			if (types.TryGetValue(name, out found))
				return found;
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] all;
				try
				{
					all = assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					all = e.Types;
				}
				foreach (Type t in all)
				{
					if (t == null || !typeof(Object).IsAssignableFrom(t))
						continue;
					if (t.FullName == name)
					{
						types[name] = t;
						return t;
					}
					if (t.Name == name && found == null)
						found = t;
				}
			}
			if (found == null)
				Debug.LogError("Resources: no type " + name);
			else
				types[name] = found;
			return found;
		}
	}
}
