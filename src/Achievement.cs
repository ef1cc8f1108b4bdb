/*
 * Base checks that subclasses override; both overloads return false here.
 */
using UnityEngine;

public class Achievement : ScriptableObject
{
	public virtual bool Check()
	{
		return false;
	}

	public virtual bool Check(int number)
	{
		return false;
	}
}
