/*
 * Invite row on the score list. Invite swaps the button for a done marker at once, without waiting
 * for any reply from the invite call.
 */
using UnityEngine;

public class UILevelScoreInviteView : MonoBehaviour 
{
	public ViberUserInfo info;
	
	public UITexture avatar;
	public UILabel userName;
	
	public GameObject inviteButton;
	public GameObject inviteDone;
	
	
	public void UpdateItem()
	{
		inviteDone.SetActive (false);
		
		userName.text = info.Name;
		
		if(avatar != null)
		{
			Social.GetAvatar(info.Photo, avatar);
		}
	}
	
	void Invite ()
	{
		inviteButton.SetActive(false);
		inviteDone.SetActive(true);	
		
		Social.Viber.Invite(info.RealId, null);					
	}
}
