/*
 * Info panel: Support opens the configured support URL, and GUI layout is turned off.
 */
using UnityEngine;

public class UIInfo : MonoBehaviour 
{
	
	void Start () 
	{
		useGUILayout = false;
	}
	
	private void Support()
	{
		Application.OpenURL(ProductInfo.Instance.supportUrl);
	}
}
