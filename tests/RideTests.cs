/*
 * Rides the first hills level, covering the time label and checkpoint marks, the buttons that
 * drive the bike, checkpoints, the mine and the restarts. It also covers pausing, finishing with
 * its stored results and shadow, the ghost duel, achievements and the scene's own scripts. Each
 * test reaches the ride through the menus with Ride, drives it with press, release, trigger and
 * wait commands, then checks the controller, the bike's transform, the labels and the stored
 * preferences.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Prime31;
using UnityEngine;
using Vellatix;
using Xunit;

/// <summary>
/// Rides of Hills1, offline: a level not yet passed starts alone by itself.
/// </summary>
public class RideTests : GameTest
{
	private void Ride()
	{
		// Hills1 isn't passed in a fresh run, so clicking it starts the ride directly, without the
		// score panel.
		Play("wait 3", "click viberConnect Guest", "click menu Play", "click packages/grid/00", "click levels/grid/item(Clone)[0]");
	}

	private static GSRideController Controller
	{
		get { return GSRideController.instance; }
	}

	private static string Text(string path)
	{
		return Panel<UILabel>(path).text;
	}

	private static int Count(string said, string text)
	{
		// Regex.Escape makes the text match literally, so dots or parentheses in it aren't read as
		// pattern syntax. The result is the number of non-overlapping occurrences.
		return Regex.Matches(said, Regex.Escape(text)).Count;
	}

	[Fact]
	public void GameScreenCountsMarksCheckpointsAndFeedsTheButtonsToTheBike()
	{
		Ride();
		GameObject tutorial = GameObject.Find("Tutorial");
		Play("wait 2");
		Assert.Equal("2.00", Text("game/time"));
		// Checkpoint marks are the clones among the progress bar's children, found by a name
		// ending in ")", and compared by rounded x.
		int[] markers = UI.instance.game.progress.transform.Cast<Transform>().Where(t => t.name.EndsWith(")")).Select(t => Mathf.RoundToInt(t.localPosition.x)).OrderBy(x => x).ToArray();
		Assert.Equal(new int[] { 133, 267 }, markers);

		Play("press game/throttle");
		// A destroyed GameObject compares false, so this asserts that the first throttle press
		// removed the tutorial and set the flag.
		Assert.False(tutorial);
		Assert.True(GSApp.HasEverTutorialShow);
		Assert.Equal(1f, Controller.bike.throttle);
		Play("release game/throttle", "press game/brake");
		Assert.Equal(-1f, Controller.bike.throttle);
		Transform bike = Controller.bike.transform;
		// Jumping while tilting left lifts the bike above 1 and rolls it past 30 degrees.
		// Releasing and tilting right brings it back to the ground at an angle over 300, a roll to
		// the right wrapped into 0 to 360. The recorder must have kept a frame of the airborne
		// pose.
		Play("release game/brake", "press game/tiltLeft", "press game/jump", "wait 0.5");
		Assert.Equal(0f, Controller.bike.throttle);
		Assert.True(bike.eulerAngles.z > 30f && bike.position.y > 1f);
		Play("release game/tiltLeft", "press game/tiltRight", "release game/jump", "wait 1");
		Assert.True(bike.eulerAngles.z > 300f && bike.position.y == 0f);
		Assert.Contains(Controller.GetComponent<GSRecorder>().frames, f => f.rotation.eulerAngles.z > 30f && f.position.y > 1f);

		// What the options screen's toggles store.
		UserPrefs.Set(UserPrefs.Options.Accelerometer, true);
		UserPrefs.Set(UserPrefs.Options.LargeButton, true);
		UI.instance.game.JumpPosAccel.localPosition = new Vector3(5f, 0f, 0f);
		Play("click game Restart");
		Assert.False(Program.Find("game/tiltLeft").activeSelf || Program.Find("game/tiltRight").activeSelf);
		Assert.Equal(5f, Panel<Transform>("game/jump").localPosition.x);
		Assert.Equal(1.25f, Panel<Transform>("game/LeftButtons").localScale.x);
	}

	[Fact]
	public void CheckpointIsSavedAndTheMineKillsTheRider()
	{
		Ride();
		// Passing the checkpoint with the throttle held turns its green mark on and its red mark
		// off. It also saves the level name, the checkpoint's x of 100 and the 50 coins collected.
		Play("press game/throttle", "wait 2", "trigger Checkpoint1", "wait 1");
		Transform checkpoint = GameObject.Find("Checkpoint1").transform;
		Assert.True(checkpoint.Find("green").gameObject.activeSelf);
		Assert.False(checkpoint.Find("red").gameObject.activeSelf);
		Assert.Equal("50", Text("game/coinLabel"));
		GSCheckpointData saved = GSRideController.checkpointData;
		Assert.Equal("Hills1", saved.level);
		Assert.Equal(100f, saved.checkpointPosition.x);
		Assert.Equal(50, saved.coins);

		// The mine fails the ride and replaces the rider with a ragdoll, which the fail panel
		// targets.
		Play("trigger Mine");
		Assert.Equal("fail", Current);
		Assert.Equal("Ragdoll", UI.instance.fail.target.name);
		Assert.False(Controller.bike.transform.Find("Rider").gameObject.activeSelf);

		Play("click fail RestartCheckpoint");
		Assert.Equal("game", Current);
		Assert.Equal(100f, Controller.bike.transform.position.x);
		// Restarting at the checkpoint puts the bike back at x 100 with the saved time, allowing
		// 0.1 s for elapsed frames, and restores the saved coins.
		Assert.InRange(Controller.distanceTime, saved.distanceTime, saved.distanceTime + 0.1f);
		Assert.Equal("50", Text("game/coinLabel"));
		// A checkpoint behind the saved one pays nothing again.
		Play("trigger Checkpoint1", "wait 1");
		Assert.Equal(50, Controller.Coins);

		// A full Restart drops the saved checkpoint and resets position, time and coins.
		Play("trigger Mine", "click fail Restart");
		Assert.Null(GSRideController.checkpointData);
		Assert.Equal(0f, Controller.bike.transform.position.x);
		Assert.Equal("0.00", Text("game/time"));
		Assert.Equal("0", Text("game/coinLabel"));
	}

	[Fact]
	public void PauseStopsTimeAndSoundUntilResumeOrLeave()
	{
		Ride();
		Play("wait 1", "pause");
		Assert.Equal("pause", Current);
		// Pause sets timeScale and the listener volume to 0. A focus resume alone leaves the ride
		// paused, so distanceTime doesn't move; only the pause panel's Resume restarts the clock.
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0f, AudioListener.volume);
		float time = Controller.distanceTime;
		Play("resume", "wait 1");
		Assert.Equal(time, Controller.distanceTime);

		Play("click pause Resume", "wait 1");
		Assert.Equal("game", Current);
		Assert.True(Controller.distanceTime > time + 0.9f);

		// Leave goes back to the level list, restores timeScale and volume, and drops the
		// checkpoint reached before the pause.
		Play("trigger Checkpoint1", "pause", "click pause Leave");
		Assert.Equal("levels", Current);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1f, AudioListener.volume);
		Assert.Null(GSRideController.checkpointData);
	}

	[Fact]
	public void FinishReportsAndStoresTheRide()
	{
		Ride();
		Play("press game/throttle", "wait 1", "trigger Checkpoint1", "trigger Finish");
		LevelInfo level = ProductInfo.Instance.GetLevel("Hills1");
		Assert.Equal("finish", Current);
		Assert.Equal(string.Format("{0:0.00}", level.BestTime), Text("finish/time"));
		Assert.Equal(level.BestPoints.ToString(), Text("finish/points"));
		Assert.Equal("50", Text("finish/coins"));
		Assert.Equal(50, GSApp.Moneys);
		Assert.Equal((GSBonusPositions)7, level.Stars);
		Assert.True(level.IsClearVictory);
		Assert.Equal(1, level.package.PassedLevel);
		// The shadow file holds exactly the recorder's string for the ride, and the bike and
		// character are stored per level.
		Assert.Equal(Controller.GetComponent<GSRecorder>().ConvertToString(), File.ReadAllText(Path.Combine(data, "Hills1Shadow.txt")));
		Assert.Equal("Bike1", PlayerPrefs.GetString("Hills1Bike"));
		Assert.Equal(GSApp.Character, PlayerPrefs.GetString("Hills1Character"));

		Play("click finish Restart");
		Assert.Equal("game", Current);
		// NextLevel from Hills1 loads Hills2. Finishing that level and pressing NextLevel again
		// brings up a message whose Ok returns to the finish panel, with two levels passed, coins
		// still at 50 and three races counted.
		Play("trigger Finish", "click finish NextLevel");
		Assert.Equal("Hills2", Application.loadedLevelName);
		Play("trigger Finish", "click finish NextLevel", "click message Ok");
		Assert.Equal(new object[] { "finish", 2, 50, 3 }, new object[] { Current, level.package.PassedLevel, GSApp.Moneys, GSApp.TotalRaces });
		Play("click finish Back");
		Assert.Equal("levels", Current);
	}

	[Fact]
	public void FinishKeepsTheBestAndCountsCheckpointRestartsAsUnclear()
	{
		Ride();
		LevelInfo level = ProductInfo.Instance.GetLevel("Hills1");
		string shadow = Path.Combine(data, "Hills1Shadow.txt");
		// Restarting from the checkpoint makes the finish unclear and gives only the First star.
		Play("trigger Checkpoint1", "trigger Mine", "click fail RestartCheckpoint", "wait 31", "trigger Finish");
		Assert.False(level.IsClearVictory);
		Assert.Equal(GSBonusPositions.First, level.Stars);

		// A clean 1 s ride then sets the best time, the clear victory and all stars. The slower 23
		// s ride after it changes neither the best time nor the stored shadow.
		Play("click finish Restart", "wait 1", "trigger Finish");
		float best = level.BestTime;
		string record = File.ReadAllText(shadow);
		Assert.True(level.IsClearVictory);
		Assert.Equal((GSBonusPositions)7, level.Stars);

		Play("click finish Restart", "wait 23", "trigger Finish");
		Assert.Equal(best, level.BestTime);
		Assert.Equal(record, File.ReadAllText(shadow));
		Assert.Equal((GSBonusPositions)7, level.Stars);
	}

	[Fact]
	public void GhostFollowsTheShadowAndAFasterFinishWinsTheDuel()
	{
		// The first ride uses Bike3 and stores its shadow; the second uses Bike2. The rider and
		// the ghost therefore carry different bike parts, which shows the ghost uses the stored
		// bike.
		GSApp.Bike = "Bike3";
		Ride();
		Play("press game/throttle", "wait 2", "trigger Finish", "click finish Back");
		GSApp.Bike = "Bike2";
		Play("click levels/grid/item(Clone)[0]", "click levelScores Skip", "wait 0.5");
		GSBike shadow = Controller.shadow;
		Assert.Equal(new string[] { "Sport bike", "Monster bike" }, new string[] { Controller.bike.GetComponentInChildren<GSRiderPart>().title, shadow.GetComponentInChildren<GSRiderPart>().title });
		// The ghost is shown, but its GSBike is disabled, so it only replays the shadow. After 0.5
		// s it is ahead of the player, who hasn't moved, and it keeps advancing.
		Assert.True(shadow.gameObject.activeSelf && !shadow.enabled);
		Assert.Equal(0f, Controller.distanceProgress);
		float progress = Controller.shadowProgress;
		Assert.True(progress > 0f);
		Assert.Equal(shadow.transform.position.x / 300f, progress, 4);
		Play("wait 0.5");
		Assert.True(Controller.shadowProgress > progress);
		GSCharacter ghost = shadow.GetComponentInChildren<GSCharacter>();
		// Every material of the ghost rider uses the transparent shader.
		Assert.All(ghost.GetComponent<SkinnedMeshRenderer>().materials, m => Assert.Equal("Vellatix/SimpleTransparent", m.shader.name));

		// Finishing faster than the ghost wins one duel and reports DuelWin1 once; the next
		// finish, after 3 s, leaves the count at 1.
		string said = Play("trigger Finish");
		Assert.Equal(1, GSApp.DuelsWon);
		Assert.Equal(1, Count(said, "GA achievement: DuelWin1"));
		Play("click finish Restart", "wait 3", "trigger Finish");
		Assert.Equal(1, GSApp.DuelsWon);
	}

	[Fact]
	public void AchievementsAreStoredAndReportedOnce()
	{
		Play("wait 3", "click viberConnect Guest");
		// Buying the hills package opens all five levels. The first run uses a checkpoint restart,
		// so every level is passed, but not cleanly.
		GoogleIABManager.RaisePurchaseSucceeded(new GooglePurchase { productId = "pack.hills" });
		string said = Play("click message Ok", "click menu Play", "click packages/grid/00", "click levels/grid/item(Clone)[0]",
			"trigger Checkpoint1", "trigger Mine", "click fail RestartCheckpoint", "trigger Finish");
		for (int i = 1; i < 5; i++)
			said += Play("click finish NextLevel", "trigger Finish");
		Assert.Equal(5, ProductInfo.Instance.packages[0].PassedLevel);
		// Each achievement is reported once: CompleteLevel1 and CompletePackage0 appear, but the
		// clean variant does not.
		Assert.Equal(1, Count(said, "GA achievement: CompleteLevel1"));
		Assert.Equal(1, Count(said, "GA achievement: CompletePackage0"));
		Assert.Equal(0, Count(said, "GA achievement: ClearCompletePackage0"));

		// A clean ride alone on level 1 makes the package cleanly complete. Exactly one
		// achievement, ClearCompletePackage0, is reported and stored as 1.
		said = Play("click finish Back", "click levels/grid/item(Clone)[0]", "click levelScores Alone", "trigger Finish");
		Assert.Equal(1, Count(said, "GA achievement: "));
		Assert.Equal(1, Count(said, "GA achievement: ClearCompletePackage0"));
		Assert.Equal(1, PlayerPrefs.GetInt("AchievementClearCompletePackage0"));

		string social = Printed(() =>
		{
			// Two invites report InviteFriend only once.
			for (int i = 0; i < 2; i++)
				((Facebook)Facebook.Create()).Invite("1");
		});
		Assert.Equal(1, Count(social, "GA achievement: InviteFriend"));
	}

	[Fact]
	public void PackageAchievementsCountTheirOwnPackagesLevels()
	{
		// Reporting every level of package 1 as a clear finish satisfies both package achievements
		// for index 1, but not for index 2.
		foreach (LevelInfo level in ProductInfo.Instance.packages[1].levels)
			level.Report(300f, 10f, GSBonusPositions.First, 0, true);
		Assert.True(new CompletePackageAchievement { PackageIndex = 1 }.Check());
		Assert.True(new ClearCompletePackageAchievement { PackageIndex = 1 }.Check());
		Assert.False(new CompletePackageAchievement { PackageIndex = 2 }.Check());
	}

	[Fact]
	public void ReachTopInLevelsCountsLevelsWithinTheTopPlaces()
	{
		ReachTopInLevelsAchievement achievement = new ReachTopInLevelsAchievement();
		// The same achievement object is checked with six places in turn; only the last call, with
		// place 1, returns true.
		Assert.Equal(new bool[] { false, false, false, false, false, true }, new int[] { 100, 101, 3, 50, 7, 1 }.Select(place => achievement.Check(place)).ToArray());
	}

	[Fact]
	public void SceneScriptsRunThroughARideAndADeath()
	{
		Ride();
		Play("press game/throttle", "wait 3");
		GSBike bike = Controller.bike;
		AudioSource[] sources = bike.GetComponents<AudioSource>();
		// After 3 s of throttle, the first audio source is a playing loop with its pitch moved off
		// 1, and the second source has a clip.
		Assert.True(sources[0].loop && sources[0].isPlaying && sources[0].pitch != 1f);
		Assert.NotNull(sources[1].clip);
		GSCharacter rider = bike.GetComponentInChildren<GSCharacter>();
		Assert.Equal(GSApp.Character, rider.config);
		Assert.Equal(5, rider.GetComponent<SkinnedMeshRenderer>().materials.Length);
		// Three seconds give at least 10 recorded frames. The tree has no GSGroundedObject, the
		// windmill and wheel have turned, and the wheel's angular velocity equals the bike's x
		// velocity divided by the wheel radius.
		Assert.True(Controller.GetComponent<GSRecorder>().frames.Count >= 10);
		Assert.Null(GameObject.Find("Tree").GetComponent<GSGroundedObject>());
		Assert.NotEqual(0f, GameObject.Find("Windmill").transform.eulerAngles.z);
		Assert.NotEqual(0f, bike.transform.Find("Wheel").localEulerAngles.z);
		Assert.Equal(bike.rigidbody.velocity.x / bike.wheelRadius, bike.wheel.angularVelocity.x);
		// The wheel's throttle cycle falls back to its base speed, not to a stop.
		Transform wheel = bike.transform.Find("Wheel");
		Play("wait 4.5");
		float turned = wheel.localEulerAngles.z;
		// Host.Frame advances one frame. Adding 360 before the modulo keeps the turn positive
		// across the wrap: from 350 to 5 degrees gives (5 - 350 + 360) % 360 = 15. That turn must
		// exceed the wheel's base speed.
		Host.Frame();
		Assert.True((wheel.localEulerAngles.z - turned + 360f) % 360f > wheel.GetComponent<WheelRotation>().speed);

		Play("trigger Mine");
		GSRagdoll ragdoll = UI.instance.fail.target.GetComponent<GSRagdoll>();
		// The mine throws the ragdoll's head forward at more than 20 in x, and each of its two
		// bones links back to the ragdoll.
		Assert.True(ragdoll.transform.Find("Head").rigidbody.velocity.x > 20f);
		GSBone[] bones = ragdoll.GetComponentsInChildren<GSBone>();
		Assert.Equal(2, bones.Length);
		Assert.All(bones, b => Assert.Same(ragdoll, b.ragdoll));
		// A hand-built collision with the Finish collider and a sideways force, sent to the first
		// bone, makes the head audio take the first cry.
		Collision hit = new Collision();
		hit.collider = GameObject.Find("Finish").GetComponent<Collider>();
		hit.impactForceSum = new Vector3(10f, 0f, 0f);
		bones[0].SendMessage("OnCollisionEnter", hit);
		Assert.Same(ragdoll.cries[0], ragdoll.headAudio.clip);
	}
}
