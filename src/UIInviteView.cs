/*
 * Row for one Viber contact: it shows the name and optional avatar, sends an invite and reports
 * the outcome in a message box.
 */
using UnityEngine;

public class UIInviteView : MonoBehaviour 
{
	public ViberUserInfo info;
	
	public UITexture avatar;
	public UILabel userName;
	
	public void UpdateItem()
	{
		userName.text = info.Name;
		
		if(avatar != null)
		{
			Social.GetAvatar(info.Id, avatar);
		}
	}
	
	public void Invite ()
	{
		Social.Viber.Invite(info.RealId, (success, node) => {
				
				if(success)
				{
					// Status 0 records the invite time as UTC ticks under a key built from the
					// recipient's id, then tracks the invite and confirms it. Status 12, any other
					// reply and a failed call each show an error message.
					if(node.GetInt("status", -1) == 0)
					{
						PlayerPrefs.SetString("inv_" + info.RealId, System.DateTime.UtcNow.Ticks.ToString());
						PlayerPrefs.Save();
						
						AdjustController.TrackInvite();
						UI.instance.Message(string.Empty, "Invites were sent", null);
					}
					else if(node.GetInt("status", -1) == 12)
					{
						UI.instance.Message(string.Empty, "Sorry, an invitation cannot be sent to this user.", null);
					}
					else
					{
						UI.instance.Message(string.Empty, "Oops! Something went wrong! Try Invite later!" + System.Convert.ToChar(3), null);						
					}
				}
				else
				{
					UI.instance.Message(string.Empty, "Oops! Something went wrong! Try Invite later!" + System.Convert.ToChar(3), null);
				}
			});
			
		
		UI.instance.HideInvite();
	}
}
