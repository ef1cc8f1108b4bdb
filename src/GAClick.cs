/*
 * On click, reports its configured action and label as a GALocal click event.
 */
using UnityEngine;

public class GAClick : MonoBehaviour
{
	public GALocal.Actions Action;
	public string Label;

	private void OnClick()
	{
		GALocal.ClickEvent(Action, Label);
	}
}
