/*
 * On click, passes its action's name and label to GALocal's two-argument event logger.
 */
using UnityEngine;

public class GAFlurryClick : MonoBehaviour
{
	public GALocal.Actions Action;
	public string Label;

	private void OnClick()
	{
		GALocal.FlurryEvent(Action.ToString(), Label);
	}
}
