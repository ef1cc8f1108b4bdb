/*
 * Handles the two answers to an update prompt and returns to the main menu panel after either.
 */
using UnityEngine;

public class UIUpdate : MonoBehaviour
{
	public UIMenu main;

	private void Start()
	{
		base.useGUILayout = false;
	}

	private void UpdateNow()
	{
		// Stores a flag and saves it at once, before the store page takes the app to the
		// background.
		PlayerPrefs.SetInt("MADE_UPDATE", 1);
		PlayerPrefs.Save();
		Application.OpenURL("http://itunes.apple.com/app/idYOUR_APP_STORE_ID&mt=8");
		UI.instance.ShowPanel(this.main);
	}

	private void NotNow()
	{
		// Counts how many times the prompt was postponed.
		GSApp.TotalUpdateShow++;
		UI.instance.ShowPanel(this.main);
	}
}
