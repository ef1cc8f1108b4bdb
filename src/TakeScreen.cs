/*
 * Declares a Unity MonoBehaviour component that holds no fields and no Unity callbacks.
 */
using UnityEngine;

public class TakeScreen : MonoBehaviour {
	#region Props

	#endregion

	#region UnityMethods
	#endregion
}
