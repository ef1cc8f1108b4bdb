using UnityEngine;

public class UIFail : MonoBehaviour
{
	[HideInInspector]
	public Transform target;

	private void Activate()
	{
		GALocal.lastEvent = "Fail page";
	}

	/// <summary>
	/// The kept checkpoint data makes the reloaded level start from the last checkpoint passed.
	/// </summary>
	private void RestartCheckpoint()
	{
		UI.instance.ReloadLevel();
	}

	private void Restart()
	{
		GSRideController.checkpointData = null;
		UI.instance.ReloadLevel();
	}

	private void Leave()
	{
		GSRideController.checkpointData = null;
		Application.LoadLevel(ProductInfo.Instance.mainScene);
		UI.instance.ShowPanel(UI.instance.levels);
	}
}
