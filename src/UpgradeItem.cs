/*
 * Opens bike customization when clicked, but only while this component is enabled.
 */
using UnityEngine;

public class UpgradeItem : MonoBehaviour
{
	private void OnClick()
	{
		if (base.enabled)
		{
			UI.instance.ShowBikeCustomization(false);
		}
	}
}
