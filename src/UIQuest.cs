using System;
using UnityEngine;

public class UIQuest : MonoBehaviour
{
	public UILabel title;
	public UILabel text;
	public GameObject prev;

	public Action<bool> handler;
	public bool handlerReturns;

	private void Yes()
	{
		Answer(true);
	}

	private void No()
	{
		Answer(false);
	}

	/// <summary>
	/// Unless the handler returns to prev itself, prev is shown before the handler runs, so a
	/// handler may open another panel.
	/// </summary>
	private void Answer(bool answer)
	{
		if(!handlerReturns)
			UI.instance.ShowPanel(prev);
		if(handler != null)
			handler(answer);
	}
}
