/*
 * Handles the upgrade menu. An optional one-shot Callback replaces the default back navigation and
 * is passed on to the customization screens as a flag.
 */
using System;
using UnityEngine;

public class UIUpgrade : MonoBehaviour
{
	[SerializeField]
	private UILabel _moneysLabel;

	public Action Callback;

	public GameObject back;

	private void Activate()
	{
		this._moneysLabel.text = GSApp.Moneys.ToString();
	}

	private void Back()
	{
		if (this.Callback != null)
		{
			// The callback is cleared after use, so the next Back falls back to the back panel.
			this.Callback();
			this.Callback = null;
		}
		else
		{
			UI.instance.ShowPanel(this.back);
		}
	}

	private void Rider()
	{
		// Passes true only when no callback is pending.
		UI.instance.ShowCustomization(this.Callback == null);
	}

	private void Bike()
	{
		UI.instance.ShowBikeCustomization(this.Callback == null);
	}

	private void GetMoreCoins()
	{
		UI.instance.GetMoreCoins();
	}
}
