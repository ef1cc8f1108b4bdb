/*
 * Handles the Viber connect screen. While enabled it listens to ViberEvents and shows an error or
 * a missing-app message, or moves to the menu on success. Connect starts the login and the result
 * arrives through those events. Guest skips login. The background variant is chosen from the main
 * camera's aspect ratio each time the screen is enabled.
 */
using System;
using UnityEngine;

public class UIViberConnect : MonoBehaviour
{
	[SerializeField]
	private GameObject errorMessage;

	[SerializeField]
	private GameObject missingMessage;

	[SerializeField]
	private GameObject bg4x3;

	[SerializeField]
	private GameObject bg16x9;

	private void OnEnable()
	{
		AdMobFENNEREL.HideBanner();
		this.errorMessage.SetActive(false);
		this.missingMessage.SetActive(false);
		// Subscriptions are paired with the removals in OnDisable, so repeated enables do not
		// stack handlers.
		ViberEvents.OnLoginSuccess += this.OnLoginSuccess;
		ViberEvents.OnLoginFail += this.OnLoginFail;
		ViberEvents.OnViberMissing += this.OnViberMissing;
		this.CheckBg();
	}

	private void OnDisable()
	{
		ViberEvents.OnLoginSuccess -= this.OnLoginSuccess;
		ViberEvents.OnLoginFail -= this.OnLoginFail;
		ViberEvents.OnViberMissing -= this.OnViberMissing;
	}

	private void OnLoginSuccess(string token)
	{
		this.GoToMenu();
	}

	/// <summary>
	/// Only one message is visible at a time: each handler hides the other one.
	/// </summary>
	private void OnLoginFail()
	{
		this.missingMessage.SetActive(false);
		this.errorMessage.SetActive(true);
	}

	private void OnViberMissing()
	{
		this.errorMessage.SetActive(false);
		this.missingMessage.SetActive(true);
	}

	public void Connect()
	{
		// Set before Login, because login may move focus away from the app.
		AdMobFENNEREL.SkipNextFocusCount = true;
		Social.Login();
	}

	public void Guest()
	{
		AdjustController.TrackGuest();
		this.GoToMenu();
	}

	private void GoToMenu()
	{
		UI.instance.ShowPanel(UI.instance.menu);
	}

	private void CheckBg()
	{
		this.bg4x3.SetActive(false);
		this.bg16x9.SetActive(false);
		// Wider than 3:2 uses the 16x9 art: 4:3 (1.33) gets bg4x3, 16:9 (1.78) gets bg16x9, and
		// exactly 1.5 gets bg16x9.
		if (Camera.main.aspect < 1.5f)
		{
			this.bg4x3.SetActive(true);
		}
		else
		{
			this.bg16x9.SetActive(true);
		}
	}
}
