/*
 * Ride state lives in instance fields, while the static checkpointData outlives the scene so a
 * reload resumes the ride. Awake measures the course and restores any checkpoint of the same
 * level. Start resumes recording and sets up the shadow. Each Update advances the clock, passes
 * input to the bike, and moves the shadow. Checkpoints and the finish arrive as messages while the
 * controller is enabled, and death arrives through Fail. Once finished or failed, all of these
 * stop.
 */
using UnityEngine;

/// <summary>
/// Runs one ride of the level: feeds the input to the bike, times and records it, replays the
/// opponent's shadow and reports checkpoints, the finish and the rider's death. Each checkpoint
/// passed gives checkpointCoins coins.
/// </summary>
public class GSRideController : MonoBehaviour
{
	private const int checkpointCoins = 50;

	/// <summary>
	/// The last controller to wake; GSBike.Die reaches the ride through it.
	/// </summary>
	public static GSRideController instance;
	/// <summary>
	/// Static, so it survives a level reload. It is dropped for another level, replaced at each new
	/// checkpoint, and cleared at the finish.
	/// </summary>
	public static GSCheckpointData checkpointData;

	public GSBike bike;
	public GSBike shadow;
	/// <summary>
	/// When null, this controller sends the bike no input.
	/// </summary>
	public IGSInput input;
	/// <summary>
	/// Ride seconds, resumed from a checkpoint; the same clock positions the shadow.
	/// </summary>
	public float distanceTime;
	public float distanceProgress;
	public float shadowProgress;
	public float distance;
	public bool fromCheckpoint;

	private GSRecorder recorder;
	private GSFrame[] shadowFrames;
	private float[] checkpointPositions;
	private float startX;
	private int coins;
	private bool finished;
	private bool failed;
	private bool hadInput;

	public int Coins
	{
		get { return coins; }
	}

	public bool IsFinished
	{
		get { return finished; }
	}

	private void Awake()
	{
		instance = this;
		recorder = GetComponent<GSRecorder>();
		dress(bike, GSApp.Character, GSApp.Bike);

		startX = bike.transform.position.x;
		// Needs a GSFinishPoint in the scene. startX is read before any checkpoint move, so
		// progress always counts from the level start.
		distance = FindObjectOfType<GSFinishPoint>().transform.position.x - startX;
		GSCheckpoint[] checkpoints = FindObjectsOfType<GSCheckpoint>();
		checkpointPositions = new float[checkpoints.Length];
		for(int i = 0; i < checkpoints.Length; i++)
		{
			// Checkpoint positions keep FindObjectsOfType's order and are not sorted.
			checkpointPositions[i] = getProgress(checkpoints[i].transform.position);
		}

		if(checkpointData != null && checkpointData.level != Application.loadedLevelName)
			checkpointData = null;
		if(checkpointData != null)
		{
			fromCheckpoint = true;
			// Resumes at the checkpoint with its time and coins.
			bike.transform.position = checkpointData.checkpointPosition;
			distanceTime = checkpointData.distanceTime;
			coins = checkpointData.coins;
		}
		distanceProgress = getProgress(bike.transform.position);
	}

	private void Start()
	{
		// The saved frames go in before recording starts, so they come first.
		if(checkpointData != null)
			recorder.frames.AddRange(checkpointData.record);
		recorder.StartRecord();

		ScoreInfo opponent = ProductInfo.Instance.GetLevel(Application.loadedLevelName).OpponentScore;
		// Without a shadow string, shadowFrames stays null and Update never places the shadow.
		if(opponent != null && !string.IsNullOrEmpty(opponent.shadow))
		{
			shadowFrames = GSFrame.Parse(opponent.shadow);
			shadow.gameObject.SetActive(true);
			shadow.GetComponentInChildren<GSCharacter>().isShadow = true;
			dress(shadow, opponent.character, opponent.bike);
			// Tells every component on the shadow, for example so GSBike stops driving itself.
			shadow.gameObject.BroadcastMessage("BecameShadow", SendMessageOptions.DontRequireReceiver);
			placeShadow();
		}
	}

	private void OnEnable()
	{
		Messenger<GSCheckpoint>.AddListener("Checkpoint", onCheckpoint);
		Messenger<GSFinishPoint>.AddListener("FinishPoint", onFinish);
	}

	private void OnDisable()
	{
		Messenger<GSCheckpoint>.RemoveListener("Checkpoint", onCheckpoint);
		Messenger<GSFinishPoint>.RemoveListener("FinishPoint", onFinish);
	}

	private void Update()
	{
		// Finished and failed latch: after either, the clock, input and shadow all stop.
		if(finished || failed)
			return;

		distanceTime += Time.deltaTime;
		if(input != null)
			readInput();
		distanceProgress = getProgress(bike.transform.position);
		if(shadowFrames != null)
			placeShadow();
	}

	public float[] GetCheckpointPositions()
	{
		return checkpointPositions;
	}

	public void Fail(Transform target)
	{
		// The first of finish or fail wins; the transform, the ragdoll from GSBike.Die, goes out
		// with "Fail".
		if(finished || failed)
			return;
		failed = true;
		recorder.StopRecord();
		Messenger<Transform>.Invoke("Fail", target);
	}

	private void readInput()
	{
		bool throttle = input.IsThrottlePressed();
		bool brake = input.IsBrakePressed();
		// The first input of any kind sends "RemoveTutorial", once per ride.
		if(!hadInput && (throttle || brake || input.IsJumpPressed() || input.IsTiltLeftPressed() || input.IsTiltRightPressed()))
		{
			hadInput = true;
			Messenger.Invoke("RemoveTutorial");
		}
		// Throttle wins when both are held; tilting left and right together gives 0.
		bike.throttle = throttle ? 1f : (brake ? -1f : 0f);
		bike.tilt = (input.IsTiltLeftPressed() ? 1f : 0f) - (input.IsTiltRightPressed() ? 1f : 0f);
		bike.jump = input.IsJumpPressed();
	}

	private void dress(GSBike target, string character, string bikeName)
	{
		target.GetComponentInChildren<GSCharacter>().config = character;
		// Loads the bike prefab by name from Resources, clones it active, and sets it at the
		// bike's origin.
		GameObject model = ((GameObject)Resources.Load("Bikes/" + bikeName)).Clone();
		model.transform.parent = target.transform;
		model.transform.localPosition = Vector3.zero;
	}

	private void placeShadow()
	{
		if(shadowFrames.Length == 0)
			return;
		// Finds the last frame at or before the clock. With frames at 0, 1 and 2 and a clock of
		// 1.25, it blends 25% from frame 1 to frame 2. Past the end it holds the last pose.
		int i = 0;
		while(i < shadowFrames.Length - 1 && shadowFrames[i + 1].time <= distanceTime)
			i++;
		GSFrame from = shadowFrames[i];
		GSFrame to = shadowFrames[Mathf.Min(i + 1, shadowFrames.Length - 1)];
		float t = to.time > from.time ? Mathf.Clamp01((distanceTime - from.time) / (to.time - from.time)) : 0f;
		shadow.transform.position = Vector3.Lerp(from.position, to.position, t);
		// The rotation jumps from frame to frame and is not blended.
		shadow.transform.rotation = from.rotation;
		shadowProgress = getProgress(shadow.transform.position);
	}

	private float getProgress(Vector3 position)
	{
		// With startX 10, distance 200 and x 60, progress is 0.25; clamped to 0 behind the start
		// and 1 past the finish.
		return Mathf.Clamp01((position.x - startX) / distance);
	}

	/// <summary>
	/// Only a checkpoint ahead of the saved one counts, so a ride restarted from a checkpoint does
	/// not pay for it twice.
	/// </summary>
	private void onCheckpoint(GSCheckpoint checkpoint)
	{
		Vector3 position = checkpoint.transform.position;
		// Checkpoints at or behind the saved one pay nothing.
		if(finished || failed || (checkpointData != null && position.x <= checkpointData.checkpointPosition.x))
			return;

		int oldCoins = coins;
		coins += checkpointCoins;

		checkpointData = new GSCheckpointData();
		checkpointData.level = Application.loadedLevelName;
		checkpointData.checkpointPosition = position;
		checkpointData.coins = coins;
		checkpointData.distanceTime = distanceTime;
		// Copies the frames so far, so a restart can replay the ride up to this point.
		checkpointData.record = recorder.frames.ToArray();

		UI.instance.game.ChangeCoinsLabel(oldCoins, coins);
	}

	private void onFinish(GSFinishPoint finishPoint)
	{
		if(finished || failed)
			return;
		finished = true;
		// Update stops reading input after the finish, so this -1 stays and the bike brakes to a
		// halt.
		bike.throttle = -1f;
		recorder.StopRecord();
		// Ends the record with a frame at the exact finish time.
		recorder.frames.Add(new GSFrame(distanceTime, bike));
		// Cleared so the next ride starts from the beginning.
		checkpointData = null;
		Messenger<GSRideController>.Invoke("ControllerFinished", this);
	}
}
