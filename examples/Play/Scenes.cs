using UnityEngine;

/// <summary>
/// The scenes the engine can load: the main scene and the levels.
/// </summary>
public static class Scenes
{
	public static void Load(string name)
	{
		if (name == ProductInfo.Instance.mainScene)
			MainScene.Build();
		else
			LevelScene.Build(name);
	}

	public static void Start()
	{
		Host.LevelBuilder = Load;
		Application.LoadLevel(ProductInfo.Instance.mainScene);
	}
}
