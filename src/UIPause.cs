/*
 * Showing the panel freezes time and mutes all audio. Every way out restores both, and Restart and
 * Leave also clear GSRideController.checkpointData.
 */
using UnityEngine;

public class UIPause : MonoBehaviour
{
	private void Activate()
	{
		Time.timeScale = 0f;
		AudioListener.volume = 0f;
	}

	private void Resume()
	{
		unpause();
		UI.instance.ShowPanel(UI.instance.game);
	}

	private void Restart()
	{
		unpause();
		GSRideController.checkpointData = null;
		UI.instance.ReloadLevel();
	}

	private void Leave()
	{
		unpause();
		GSRideController.checkpointData = null;
		Application.LoadLevel(ProductInfo.Instance.mainScene);
		UI.instance.ShowPanel(UI.instance.levels);
	}

	private void unpause()
	{
		Time.timeScale = 1f;
		AudioListener.volume = 1f;
	}
}
