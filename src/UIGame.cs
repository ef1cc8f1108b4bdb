/*
 * Runs the in-race HUD. On activation it becomes the ride controller's input source, caches the
 * on-screen button triggers, lays out the controls from user options and screen size, and starts
 * loops that refresh the timer and progress bar. Fail and finish messages are stored as one
 * deferred action, which Update runs on the next frame to show the matching panel.
 */
using System;
using UnityEngine;
using Prime31;

public class UIGame : MonoBehaviour, IGSInput
{
	public UIImageButton  jump;
	public UIImageButton  tiltLeft;
	public UIImageButton  tiltRight;
	public UIImageButton  throttle;
	public UIImageButton brake;
	public UILabel time;
	public UILabel coinLabel;
	public Transform LeftButtons;
	public Transform RightButtons;
	
	public UIProgress progress;
	
	private GSRideController controller;
	
	public UIFail fail;
	public UIFinish finish;
	
	public UIPause PausePanel;
	
	public Transform JumpPosAccel;
	public Transform JumpPosButtons;
	
	public Transform[] scaleable;
	
	/// <summary>
	/// Holds at most one pending panel change. A later event replaces one that has not run yet, and
	/// Update clears it after invoking it.
	/// </summary>
	private Action updateHandler;
	
	private void controllerFailed(Transform target) 
	{		
		// This is checked when the event arrives, so a fail reported after the ride has finished
		// queues nothing.
		if(!GSRideController.instance.IsFinished)
		updateHandler = () => {
			fail.target = target;
			UI.instance.ShowPanel(fail);
		};
	}
	
	private void controllerFinished(GSRideController controller)
	{
		updateHandler = () => {
			finish.controller = controller;
			UI.instance.ShowPanel(finish);
		};
	}
	#region input
	
    /// <summary>
    /// Each input query reads a trigger cached by Activate, so these fields are null until Activate
    /// has run.
    /// </summary>
    bool IGSInput.IsThrottlePressed()
	{
		return throttleTrigger.pressed;
	}
	bool IGSInput.IsBrakePressed()
	{
		return brakeTrigger.pressed;
	}
	bool IGSInput.IsJumpPressed()
	{
		return jumpTrigger.pressed;
	}
	bool IGSInput.IsTiltLeftPressed()
	{
		return tiltLeftTrigger.pressed;
	}
	bool IGSInput.IsTiltRightPressed()
	{
		return tiltRightTrigger.pressed;
	}
	
	#endregion
	
	protected void Activate()
	{		
		GALocal.lastEvent = "During game";
		
		AdMobFENNEREL.HideBanner();
		AdMobFENNEREL.PrepareFullscreenBanner();
		LeftButtons.localScale = RightButtons.localScale = UserPrefs.Get(UserPrefs.Options.LargeButton)?Vector3.one*1.25f:Vector3.one;
		
		controller = GSRideController.instance;
		controller.input = this;
		coinLabel.text = controller.Coins.ToString();
		throttleTrigger = throttle.GetComponent<UIButtonTrigger>();
		// Each trigger is cleared so that a press left over from an earlier activation does not
		// carry into this ride.
		throttleTrigger.pressed = false;
		brakeTrigger = brake.GetComponent<UIButtonTrigger>();
		brakeTrigger.pressed = false;
		tiltRightTrigger = tiltRight.GetComponent<UIButtonTrigger>();
		tiltRightTrigger.pressed = false;
		tiltLeftTrigger = tiltLeft.GetComponent<UIButtonTrigger>();
		tiltLeftTrigger.pressed = false;
		jumpTrigger = jump.GetComponent<UIButtonTrigger>();
		jumpTrigger.pressed = false;
		
		Screen.sleepTimeout = 180;
		
		if(UserPrefs.Get(UserPrefs.Options.Accelerometer))
		{
			tiltLeftTrigger.gameObject.SetActive(false);
			tiltRightTrigger.gameObject.SetActive(false);
			jump.transform.localPosition = JumpPosAccel.localPosition;
		}
		else
		{
			tiltLeftTrigger.gameObject.SetActive(true);
			tiltRightTrigger.gameObject.SetActive(true);
			jump.transform.localPosition = JumpPosButtons.localPosition;
		}
		
		// Pixel width divided by dots per inch gives the width in inches. For example, 2048 px at
		// 264 dpi is about 7.8 inches, so the listed transforms shrink to 0.8; a dpi of 0 makes
		// the float division infinite, which also shrinks them.
		if(Screen.width / Screen.dpi > 7)
		{
			foreach (var scaleabl in scaleable) 
			{
				scaleabl.localScale = Vector3.one*0.8f;
			}
		}
		
		progress.Initialize(controller.GetCheckpointPositions());
		
		StartCoroutine(updateText());
		StartCoroutine(updateProgress());
	}
	
	private void OnEnable()
	{
		Messenger<Transform>.AddListener("Fail", controllerFailed);
		Messenger<GSRideController>.AddListener("ControllerFinished", controllerFinished);
	}

	private void OnDisable()
	{
		Messenger<Transform>.RemoveListener("Fail", controllerFailed);
		Messenger<GSRideController>.RemoveListener("ControllerFinished", controllerFinished);
		StopAllCoroutines();
	}
	
	private System.Collections.IEnumerator updateText ()
	{
		// Destroyed Unity objects test false, so the loop ends once either the label or the
		// controller is gone. It shows two decimals, e.g. 12.3456 as "12.35".
		while (time && controller)
		{
			time.text = string.Format("{0:0.00}", controller.distanceTime);
			yield return new WaitForSeconds(0.2f);
		}
	}

	private System.Collections.IEnumerator updateProgress ()
	{
		while (controller) 
		{
			progress.UpdateProgress(controller.distanceProgress, controller.shadowProgress);
			yield return new WaitForSeconds(0.1f);
		}
	}

	private void Update()
	{
		if(updateHandler != null)
		{
			updateHandler();
			updateHandler = null;
		}
	}
	
	private void OnApplicationPause(bool isPaused)
	{
		if(isPaused)
			UI.instance.ShowPanel(PausePanel);
	}
	
	public void ChangeCoinsLabel(int from, int to)
	{
		StartCoroutine(C_AnimateCoinsValue(from, to));
	}
	
	/// <summary>
	/// Counts the label linearly over one second of scaled time; e.g. from 100 to 200 at 0.5 s it
	/// shows 150. The loop exits before the fraction reaches 1, so the last line writes the exact
	/// target.
	/// </summary>
	System.Collections.IEnumerator C_AnimateCoinsValue(int from, int to)
	{
		float time = 0;
		float duration = 1.0f;
		while(time < duration)
		{
			coinLabel.text = Mathf.FloorToInt(Mathf.Lerp(from, to, time / duration)).ToString();
			yield return new WaitForEndOfFrame();
			time += Time.deltaTime;
		}
		coinLabel.text = to.ToString();
	}
	
	private void Restart()
	{
		// Time scale and listener volume go back to 1 before the reload, so the new level does not
		// inherit whatever values were in effect.
		Time.timeScale = 1;
		AudioListener.volume = 1;
		//remove saved checkpoint data
		GSRideController.checkpointData = null;
		UI.instance.ReloadLevel();
	}
	
	Vector3 plusCoinOrg;
	
	private UIButtonTrigger throttleTrigger;
	private UIButtonTrigger brakeTrigger;
	private UIButtonTrigger tiltRightTrigger;
	private UIButtonTrigger tiltLeftTrigger;
	private UIButtonTrigger jumpTrigger;
}
