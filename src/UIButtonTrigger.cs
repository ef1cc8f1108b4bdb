/*
 * Keeps whether the object is held down, from OnPress messages.
 */
using UnityEngine;

public class UIButtonTrigger : MonoBehaviour
{
	public bool pressed;

	private void OnPress(bool isPressed)
	{
		pressed = isPressed;
	}
}
