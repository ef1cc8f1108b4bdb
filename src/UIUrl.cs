/*
 * Opens the configured URL when the object is clicked.
 */
using UnityEngine;

public class UIUrl : MonoBehaviour
{
	public string url;

	protected void Start()
	{
		base.useGUILayout = false;
	}

	protected void OnClick()
	{
		Application.OpenURL(this.url);
	}
}
