/*
 * Extensions for cloning, finding a component up the hierarchy and emptying a transform. Clone
 * also activates the copy's GameObject, so a clone of an inactive template comes out live.
 * GetParentComponent checks the component's own object before each parent and returns null at the
 * top. Clear destroys every child's GameObject.
 */
using UnityEngine;

public static class ComponentUtils
{
	public static T Clone<T>(this T obj) where T : Object
	{
		T copy = (T)Object.Instantiate(obj);
		Component component = copy as Component;
		GameObject go = component != null ? component.gameObject : copy as GameObject;
		if (go != null)
		{
			go.SetActive(true);
		}
		return copy;
	}

	public static T GetParentComponent<T>(Component component) where T : Component
	{
		Transform current = component.transform;
		while (current != null)
		{
			T found = current.GetComponent<T>();
			if (found != null)
			{
				return found;
			}
			current = current.parent;
		}
		return null;
	}

	public static void Clear(this Transform transform)
	{
		foreach (Transform child in transform)
		{
			Object.Destroy(child.gameObject);
		}
	}
}
