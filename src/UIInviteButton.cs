/*
 * Button handler that starts a social invite when Invite is called.
 */
using UnityEngine;

public class UIInviteButton : MonoBehaviour 
{
	
	void Invite()
	{
		Social.Invite();
	}
}
