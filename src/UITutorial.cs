/*
 * Shows a tutorial overlay until the tutorial has been dismissed once, and adjusts it to the
 * player's control settings. When it stays visible it listens for the "RemoveTutorial" message.
 * That message destroys it and records that the tutorial has been seen.
 */
using System;
using UnityEngine;

public class UITutorial : MonoBehaviour
{
	public bool accelerometerOnly;

	public bool affectedByButtonSize;

	private void OnEnable()
	{
		if (GSApp.HasEverTutorialShow)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		else
		{
			if (this.affectedByButtonSize && UserPrefs.Get(UserPrefs.Options.LargeButton))
			{
				// Shrinks the overlay to 75% when large buttons are enabled.
				base.transform.localScale = Vector3.one * 0.75f;
			}
			if (this.accelerometerOnly && !UserPrefs.Get(UserPrefs.Options.Accelerometer))
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
			else
			{
				Messenger.AddListener("RemoveTutorial", this.DestroyTutorial);
			}
		}
	}

	private void OnDisable()
	{
		// Runs on every disable, including the one caused by Destroy, so the listener does not
		// outlive the object.
		Messenger.RemoveListener("RemoveTutorial", this.DestroyTutorial);
	}

	private void DestroyTutorial()
	{
		UnityEngine.Object.Destroy(base.gameObject);
		// Once set, every later OnEnable of any tutorial overlay destroys it at once.
		GSApp.HasEverTutorialShow = true;
	}
}
