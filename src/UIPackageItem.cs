/*
 * A package tile: clicking it hands its package to the levels panel and shows that panel.
 */
using UnityEngine;

public class UIPackageItem : MonoBehaviour
{
	[HideInInspector]
	public PackageInfo package;
	public UILabel title;
	public UISprite sprite;
	public GameObject locked;

	private void OnClick()
	{
		UI.instance.levels.package = package;
		UI.instance.ShowPanel(UI.instance.levels);
	}
}
