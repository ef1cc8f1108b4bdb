/*
 * Draws attention to a UI element with a glow effect. The glow plays once, only when a
 * configurable game condition calls for it. Awake decides from GSApp counters whether the element
 * counts as already shown and captures the glow's default alpha and scale. OnEnable starts the
 * pulse coroutine or restores those defaults. The coroutine adds a spinning Rotation and runs five
 * grow-and-shrink pulses, each on both the glow and this object.
 */
using System.Collections;
using UnityEngine;

public class UIThreeSec : MonoBehaviour
{
	public enum ShowCondition
	{
		facebookTip,
		gameServiceTip,
		moneyTip,
		fbOnFinish,
		Default
	}

	public UIWidget glow;

	/// <summary>
	/// Chooses which GSApp condition in Awake controls whether the glow is skipped.
	/// </summary>
	public ShowCondition showCondition;

	/// <summary>
	/// Peak scale multiplier of a pulse. The glow's alpha is scaled by the same factor.
	/// </summary>
	public float ratio = 1.5f;

	/// <summary>
	/// Set to true when the glow is not needed or has already started, so later enables do not
	/// replay it.
	/// </summary>
	private bool shown;

	private Transform _transform;

	private float defaulfAlpha;

	private Vector3 defaultScale;

	protected void Awake()
	{
		this._transform = base.transform;
		switch (this.showCondition)
		{
		case ShowCondition.facebookTip:
			if (!GSApp.ShouldFacebookTipAppear)
			{
				this.shown = true;
			}
			break;
		case ShowCondition.gameServiceTip:
			if (!GSApp.ShouldGameNetworkTipAppear)
			{
				this.shown = true;
			}
			break;
		case ShowCondition.moneyTip:
			if (!GSApp.ShouldAddMoreCoinsAppear)
			{
				this.shown = true;
			}
			break;
		case ShowCondition.fbOnFinish:
			// The glow is skipped on auto-connect. Otherwise it shows for the first three races
			// and then on every tenth race after that: TotalRaces 13 gives (13-3)%10 = 0, so it
			// shows, while 12 does not.
			if (GSApp.FacebookAutoConnect || (GSApp.TotalRaces > 3 && (GSApp.TotalRaces <= 3 || (GSApp.TotalRaces - 3) % 10 != 0)))
			{
				this.shown = true;
			}
			break;
		case ShowCondition.Default:
			this.shown = false;
			break;
		}
		// Defaults are captured before any pulse changes them, so OnDisable can restore them.
		this.defaulfAlpha = this.glow.alpha;
		this.defaultScale = this.glow.transform.localScale;
	}

	protected void OnEnable()
	{
		if (!this.shown)
		{
			base.StartCoroutine(this.animateGlow());
		}
		else
		{
			// Reuses the reset path so an already shown element starts at its default look.
			this.OnDisable();
		}
	}

	protected void OnDisable()
	{
		this.glow.alpha = this.defaulfAlpha;
		this.glow.transform.localScale = this.defaultScale;
		base.gameObject.transform.localScale = Vector3.one;
	}

	private IEnumerator animateGlow()
	{
		yield return new WaitForSeconds(1f);
		var rot = glow.gameObject.AddComponent(typeof(Rotation)) as Rotation;
		rot.localy = true;
		rot.speed = 45f;
		rot.axis = new Vector3(0f, 0f, 1f);
		// Marked as shown as soon as animation starts, so disabling and re-enabling does not run
		// it again.
		shown = true;
		// Five cycles of 0.2 s growth, 0.4 s shrink and 1 s pause, about 8 s in total after the
		// first second.
		for (var i = 0; i < 5; i++)
		{
			yield return StartCoroutine(fadeFromTo(1f, ratio, 0.2f));
			yield return StartCoroutine(fadeFromTo(ratio, 1f, 0.4f));
			yield return new WaitForSeconds(1f);
		}
	}

	private IEnumerator fadeFromTo(float start, float end, float dur)
	{
		var time = 0f;
		while (time < dur)
		{
			time += Time.deltaTime;
			glow.alpha = Mathf.Lerp(start * defaulfAlpha, end * defaulfAlpha, time / dur);
			glow.transform.localScale = defaultScale * Mathf.Lerp(start, end, time / dur);
			// This object's own scale follows the same curve as the glow but is not snapped at the
			// end. OnDisable resets it to one.
			_transform.localScale = Vector3.one * Mathf.Lerp(start, end, time / dur);
			yield return null;
		}
		// Snaps to the exact end values, because the last frame's time/dur may stop short of 1.
		glow.alpha = Mathf.Lerp(start * defaulfAlpha, end * defaulfAlpha, 1f);
		glow.transform.localScale = defaultScale * Mathf.Lerp(start, end, 1f);
	}
}
