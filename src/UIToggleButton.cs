/*
 * A button that switches one saved user option on and off and shows a matching sprite. The state
 * is read once in Awake and flipped on each toggle. Each toggle is reported to analytics with the
 * new value and written back through UserPrefs.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class UIToggleButton : MonoBehaviour
{
	public UserPrefs.Options Option;

	public UISlicedSprite Sprite;

	public string SpriteNameTrue;

	public string SpriteNameFalse;

	private bool state;

	public bool State
	{
		get
		{
			return this.state;
		}
	}

	private void Awake()
	{
		this.GetSavedState();
		this.UpdateSpriteImage();
	}

	public void OnToggleChange()
	{
		// Flipped first, so the sprite, the analytics event and the saved value all use the new
		// state.
		this.state = !this.state;
		this.UpdateSpriteImage();
		GALocal.OptionsEvent(this.Option.ToString(), this.state);
		UserPrefs.Set(this.Option, this.state);
	}

	private void GetSavedState()
	{
		this.state = UserPrefs.Get(this.Option);
	}

	private void UpdateSpriteImage()
	{
		if (this.state)
		{
			this.Sprite.spriteName = this.SpriteNameTrue;
		}
		else
		{
			this.Sprite.spriteName = this.SpriteNameFalse;
		}
	}
}
