/*
 * Handles the Viber invite screen. It lists friends who do not have the app and have not been
 * invited within the last 24 hours, with a search filter. Friend rows are rebuilt from
 * Viber.Friends when the screen opens and again when the friends list finishes loading. Every
 * rebuild or filter restores the scroll clip captured in Awake. The banner is hidden while the
 * screen is open and shown again afterwards only if it was visible before.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIViberInvite : MonoBehaviour
{
	public UIGrid grid;

	public UIPanel clip;

	public UIInviteView viewSource;

	public UICheckbox checkAll;

	public UILabel search;

	public GameObject empty;

	private Vector3 clipPos;

	private Vector4 clipRange;

	private bool wasBanner;

	private List<UIInviteView> friends = new List<UIInviteView>();

	private void Awake()
	{
		// Captures the starting scroll position so later rebuilds can jump back to the top.
		this.clipPos = this.clip.transform.position;
		this.clipRange = this.clip.clipRange;
	}

	private void OnEnable()
	{
		// Remembers the banner state before hiding it, so OnDisable restores only a banner that
		// was showing.
		this.wasBanner = AdMobFENNEREL.haveBanner;
		AdMobFENNEREL.HideBanner();
		this.search.text = "Search more friends";
		this.checkAll.isChecked = false;
		Viber.FriendsLoaded += this.FriendsWasLoadedNow;
		this.RenderFriends();
	}

	private void OnDisable()
	{
		if (this.wasBanner)
		{
			AdMobFENNEREL.ShowBanner();
		}
		Viber.FriendsLoaded -= this.FriendsWasLoadedNow;
	}

	private void RenderFriends()
	{
		// The view list is emptied even when no friends are loaded yet, so search never touches
		// stale rows.
		this.friends.Clear();
		if (Viber.IsFriendLoaded)
		{
			this.empty.SetActive(false);
			this.FillFriendGrid();
		}
		else
		{
			this.empty.SetActive(true);
		}
	}

	private void FriendsWasLoadedNow()
	{
		this.RenderFriends();
	}

	/// <summary>
	/// Returns true when this friend may be invited again. The key holds a tick count: no key, or
	/// more than 1440 minutes (24 h) since then, allows it, and an expired key is deleted.
	/// </summary>
	private bool CheckSendTimeout(string id)
	{
		string key = "inv_" + id;
		if (!PlayerPrefs.HasKey(key))
		{
			return true;
		}
		TimeSpan timeSpan = DateTime.UtcNow - new DateTime(long.Parse(PlayerPrefs.GetString(key, "0")));
		if (timeSpan.TotalMinutes > 1440.0)
		{
			PlayerPrefs.DeleteKey(key);
			return true;
		}
		return false;
	}

	private void FillFriendGrid()
	{
		this.grid.transform.Clear();
		foreach (ViberUserInfo friend in Viber.Friends)
		{
			// Friends who already have the app are never listed.
			if (!friend.AppInstalled)
			{
				if (this.CheckSendTimeout(friend.RealId))
				{
					UIInviteView view = this.viewSource.Clone<UIInviteView>();
					view.info = friend;
					view.gameObject.name = friend.Name;
					// Local position, scale and rotation are reset after reparenting, so each
					// clone sits cleanly inside the grid.
					view.transform.parent = this.grid.transform;
					view.transform.localPosition = Vector3.zero;
					view.transform.localScale = Vector3.one;
					view.transform.localRotation = Quaternion.identity;
					view.UpdateItem();
					if (this.friends != null && view != null)
					{
						this.friends.Add(view);
					}
				}
			}
		}
		this.grid.Reposition();
		this.clip.transform.position = this.clipPos;
		this.clip.clipRange = this.clipRange;
		// Asks for one more layout pass in addition to the immediate Reposition above.
		this.grid.repositionNow = true;
	}

	public void Invite()
	{
	}

	public void CheckAll(bool v)
	{
	}

	private void RepositionGrid()
	{
	}

	private IEnumerator C_RepositionGrid()
	{
		// Waits one frame before laying out the grid.
		yield return null;
		this.grid.Reposition();
		yield break;
	}

	/// <summary>
	/// Case-insensitive substring match on the friend's name. An empty search shows every row.
	/// </summary>
	public void OnSearchChange(string searchString)
	{
		foreach (UIInviteView view in this.friends)
		{
			if (string.IsNullOrEmpty(searchString))
			{
				view.gameObject.SetActive(true);
			}
			else if (view.info.Name.ToLower().Contains(searchString.ToLower()))
			{
				view.gameObject.SetActive(true);
			}
			else
			{
				view.gameObject.SetActive(false);
			}
		}
		this.grid.Reposition();
		this.clip.transform.position = this.clipPos;
		this.clip.clipRange = this.clipRange;
	}

	public void Close()
	{
		UI.instance.HideInvite();
	}
}
