/*
 * Reports a finished ride once each time the panel is shown. A new best saves the ride's
 * recording, bike and character and sends the score; then the stars are worked out, level.Report
 * records the result and the labels are filled.
 */
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Reports the finished ride. Stars: one for finishing, a second at or under the level's average
/// time, a third at or under three quarters of it.
/// </summary>
public class UIFinish : MonoBehaviour
{
	[HideInInspector]
	public GSRideController controller;
	public UILabel time;
	public UILabel points;
	public UILabel coins;

	private LevelInfo level;
	private GSRideController reported;

	private void Activate()
	{
		GALocal.lastEvent = "Finish page";
		// Activate runs on every showing; remembering the last reported controller keeps a second
		// showing of the same ride from being saved and counted twice.
		if(reported == controller)
			return;
		reported = controller;

		level = ProductInfo.Instance.GetLevel(Application.loadedLevelName);
		float distanceTime = controller.distanceTime;

		// Written before Report, whose profile save then keeps the two keys too.
		if(level.BestTime == 0f || distanceTime < level.BestTime)
		{
			// Taken when no best is kept yet (0) or the ride is faster: with a best of 42.5, a
			// 41.9 ride saves, while a 42.5 ride does not.
			string path = Path.Combine(Application.persistentDataPath, level.scene + "Shadow.txt");
			string shadow = controller.GetComponent<GSRecorder>().ConvertToString();
			File.WriteAllText(path, shadow, Encoding.ASCII);
			PlayerPrefs.SetString(level.scene + "Bike", GSApp.Bike);
			PlayerPrefs.SetString(level.scene + "Character", GSApp.Character);
			Server.SendScore(level.scene, distanceTime, GSApp.CalculateScores(controller.distance, distanceTime, level.avgTime), shadow, GSApp.Bike, GSApp.Character);
		}

		// With avgTime 40, a 35 s ride gets First and Second, 30 s or less adds Third, and 41 s
		// gets First only.
		GSBonusPositions stars = GSBonusPositions.First;
		if(distanceTime <= level.avgTime)
			stars |= GSBonusPositions.Second;
		if(distanceTime <= level.avgTime * 0.75f)
			stars |= GSBonusPositions.Third;

		int score = level.Report(controller.distance, distanceTime, stars, controller.Coins, !controller.fromCheckpoint);
		GSApp.TotalRaces++;
		AdMobFENNEREL.ShowFullscreenBanner(AdMobFullscreenShowConditions.LevelFinish);

		time.text = string.Format("{0:0.00}", distanceTime);
		points.text = score.ToString();
		coins.text = controller.Coins.ToString();
	}

	private void Restart()
	{
		UI.instance.ReloadLevel();
	}

	private void NextLevel()
	{
		LevelInfo[] levels = level.package.levels;
		// After the package's last level the level list is shown again, instead of wrapping to the
		// first level.
		if(level.index + 1 < levels.Length)
			UI.instance.CheckLevel(levels[level.index + 1]);
		else
			Back();
	}

	private void Back()
	{
		Application.LoadLevel(ProductInfo.Instance.mainScene);
		UI.instance.ShowPanel(UI.instance.levels);
	}
}
