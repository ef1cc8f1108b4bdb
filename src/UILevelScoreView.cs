/*
 * Leaderboard row showing position, time, wins, defeats, name and avatar. It forwards a Fight
 * request for its score to the parent UILevelScores panel.
 */
using UnityEngine;
using System;

public class UILevelScoreView : MonoBehaviour
{
	public ScoreInfo info;
	
	public UILabel position;
	public UITexture avatar;
	public UILabel userName;
	public UILabel time;
	public UIButton fight;
	public UILabel defeats;
	public UILabel wins;
	
	public GameObject FacebookIcon;    
    public GameObject GPGSIcon;
    public GameObject GameCenterIcon;

	
	public void UpdateItem(bool isFriendScoreView = false)
	{
		if(info != null)
		{
			// Positions are zero-based, so position 0 shows "1.".
			position.text = string.Format("{0}.", info.position+1);
			// The time is rounded to hundredths before conversion, e.g. 83.456 becomes 8346
			// hundredths and then 83460 milliseconds.
			var time = TimeSpan.FromMilliseconds(Mathf.RoundToInt(info.time * 100) * 10);
			// Shown as m:ss.cc with hundredths taken from the milliseconds, e.g. 83.45 s as
			// "1:23.45"; whole hours are not included.
			this.time.text = string.Format("{0:0}:{1:00}.{2:00}", time.Minutes, time.Seconds, time.Milliseconds > 0 ? time.Milliseconds / 10 : 0);
			wins.text = Const.ConvertIfTooLarge(info.victories);
			defeats.text = Const.ConvertIfTooLarge(info.defeats);
			
			userName.text = info.userName;
			
			if(avatar != null)
			{
				Social.GetAvatar(info.userId, avatar);
			}
		}
	}
	
	private void Fight()
	{
		var panel = ComponentUtils.GetParentComponent<UILevelScores>(this);
		panel.Fight(info);
	}
}
