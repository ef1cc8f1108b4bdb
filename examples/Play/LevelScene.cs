/*
 * Builds a level in code: each root object starts inactive, gets its components and wired fields,
 * and is switched on only at the end of Build. Helpers place roots along x and children at their
 * parent's origin, and every audio slot gets the one silent clip made per build. The bike and the
 * shadow share one ragdoll and one bone list. Only objects in the roots list are activated, so the
 * shadow, the ragdoll and the explosion stay inactive.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds a level as the engine would load it: the bike with its rider, a second bike kept for the
/// opponent's shadow, the ride controller with its recorder, two checkpoints, a mine and the finish
/// along x, an ad board, two props, the tutorial overlay and a camera.
/// </summary>
public static class LevelScene
{
	/// <summary>
	/// The rider's collider (layer 17), the one the physics reports at a trigger.
	/// </summary>
	public static Collider Rider;

	/// <summary>
	/// Made anew by each Build and put in every clip slot, so the engine's three gears hold this
	/// same clip three times.
	/// </summary>
	private static AudioClip blank;

	public static void Build(string scene)
	{
		List<GameObject> roots = new List<GameObject>();
		blank = new AudioClip();
		blank.name = "blank";
		List<string> bones = BoneNames();

		// Made before the bikes, because both bikes point to this one ragdoll.
		GSRagdoll ragdoll = NewRagdoll(bones);
		GSBike bike = NewBike("Bike", bones, ragdoll);
		roots.Add(bike.gameObject);
		Rider = bike.riderBody.GetComponent<Collider>();
		// The shadow is never added to roots, so the final loop leaves it inactive.
		GSBike shadow = NewBike("Shadow", bones, ragdoll);

		NewCheckpoint("Checkpoint1", 100f, roots);
		NewCheckpoint("Checkpoint2", 200f, roots);

		GameObject explosion = new GameObject("Explosion");
		// Kept out of roots, so it stays inactive; the mine only holds its transform.
		explosion.SetActive(false);
		explosion.AddComponent<ParticleSystem>();
		GameObject mineObject = NewRoot("Mine", 250f, roots);
		GSMine mine = mineObject.AddComponent<GSMine>();
		mine.explosionSource = explosion.transform;
		mine.explosionClips = new AudioClip[] { blank };
		mineObject.AddComponent<SphereCollider>().isTrigger = true;

		GameObject finishObject = NewRoot("Finish", 300f, roots);
		GSFinishPoint finish = finishObject.AddComponent<GSFinishPoint>();
		finish.IconPivot = NewChild(finishObject, "IconPivot").transform;
		finish.clips = new AudioClip[] { blank };
		finishObject.AddComponent<BoxCollider>().isTrigger = true;

		GameObject board = NewRoot("AdBoard", 150f, roots);
		// Replaces the position NewRoot gave, raising the board to y 5 and z 10 while x stays 150.
		board.transform.position = new Vector3(150f, 5f, 10f);
		board.AddComponent<MeshRenderer>();
		board.AddComponent<GSAdSpace>();

		NewRoot("Tree", 120f, roots).AddComponent<GSGroundedObject>();
		Rotation windmill = NewRoot("Windmill", 180f, roots).AddComponent<Rotation>();
		windmill.axis = Vector3.forward;
		windmill.speed = 45f;
		windmill.localy = true;

		NewRoot("Tutorial", 0f, roots).AddComponent<UITutorial>();

		GameObject camera = NewRoot("Main Camera", 0f, roots);
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0f, 5f, -20f);
		camera.AddComponent<Camera>();

		// Last, so that its Awake finds the finish and the checkpoints active.
		GameObject controllerObject = NewRoot("RideController", 0f, roots);
		GSRecorder recorder = controllerObject.AddComponent<GSRecorder>();
		recorder.bike = bike;
		GSRideController controller = controllerObject.AddComponent<GSRideController>();
		controller.bike = bike;
		controller.shadow = shadow;

		// Roots switch on in list order: the bike, the two checkpoints, the mine, the finish, the
		// props and the camera, then the controller.
		foreach (GameObject root in roots)
			root.SetActive(true);
	}

	/// <summary>
	/// The bones under the rider's root: two for the ragdoll and every other one the rider parts name.
	/// </summary>
	private static List<string> BoneNames()
	{
		// Head and Spine come first because NewRagdoll takes bones[0] and bones[1] by index.
		List<string> names = new List<string>(new string[] { "Head", "Spine" });
		foreach (GSRiderPart part in Resources.LoadAll("Meshes", typeof(GSRiderPart)))
		{
			foreach (string bone in part.bones)
			{
				// "root" is skipped because NewBike makes that node itself, and repeats are
				// dropped: parts naming {root, Hip, Head} and {Hip, Knee} give Head, Spine, Hip,
				// Knee.
				if (bone != "root" && !names.Contains(bone))
					names.Add(bone);
			}
		}
		return names;
	}

	/// <summary>
	/// The ragdoll prefab: never active itself, cloned when the rider dies.
	/// </summary>
	private static GSRagdoll NewRagdoll(List<string> bones)
	{
		GameObject go = new GameObject("Ragdoll");
		go.SetActive(false);
		GSRagdoll ragdoll = go.AddComponent<GSRagdoll>();
		ragdoll.cries = new AudioClip[] { blank };
		ragdoll.hits = new AudioClip[] { blank };
		GameObject head = NewChild(go, bones[0]);
		head.AddComponent<Rigidbody>();
		ragdoll.headAudio = head.AddComponent<AudioSource>();
		NewChild(go, bones[1]).AddComponent<Rigidbody>();
		return ragdoll;
	}

	private static GSBike NewBike(string name, List<string> bones, GSRagdoll ragdoll)
	{
		GameObject go = NewRoot(name, 0f, null);
		go.AddComponent<Rigidbody>();
		GSBike bike = go.AddComponent<GSBike>();
		bike.ragdoll = ragdoll;

		GameObject wheel = NewChild(go, "Wheel");
		wheel.transform.localPosition = new Vector3(1f, 0f, 0f);
		WheelRotation rotation = wheel.AddComponent<WheelRotation>();
		rotation.axis = Vector3.forward;
		rotation.speed = 5f;
		rotation.localy = true;
		rotation.throttleSound = blank;
		rotation.smoke = NewChild(wheel, "Smoke").AddComponent<ParticleSystem>();

		GSEngine engine = go.AddComponent<GSEngine>();
		// One Rigidbody is shared: engine.wheel and bike.wheel point to the same body.
		engine.wheel = wheel.AddComponent<Rigidbody>();
		bike.wheel = engine.wheel;
		engine.gears = new AudioClip[] { blank, blank, blank };
		engine.clutches = new AudioClip[] { blank };
		engine.speedUp = new AudioClip[] { blank };
		engine.clutchUp = new AudioClip[] { blank };
		engine.clutchDown = new AudioClip[] { blank };
		go.AddComponent<GSLimbs>();

		GameObject rider = NewChild(go, "Rider");
		rider.layer = 17;
		rider.transform.localPosition = new Vector3(0f, 1f, 0f);
		bike.riderBody = rider.AddComponent<Rigidbody>();
		rider.AddComponent<BoxCollider>();
		GSCharacter character = rider.AddComponent<GSCharacter>();
		character.root = NewChild(rider, "root").transform;
		// Each bone becomes a direct child of root rather than a nested chain.
		foreach (string bone in bones)
			NewChild(character.root.gameObject, bone);
		return bike;
	}

	private static void NewCheckpoint(string name, float x, List<GameObject> roots)
	{
		GameObject go = NewRoot(name, x, roots);
		GSCheckpoint checkpoint = go.AddComponent<GSCheckpoint>();
		checkpoint.clip = blank;
		checkpoint.red = NewChild(go, "red");
		checkpoint.green = NewChild(go, "green");
		go.AddComponent<BoxCollider>().isTrigger = true;
	}

	private static GameObject NewRoot(string name, float x, List<GameObject> roots)
	{
		GameObject go = new GameObject(name);
		// Inactive from the start, so added components are wired before they wake. A null roots
		// list leaves activation to the caller, as Build does for the bike.
		go.SetActive(false);
		go.transform.position = new Vector3(x, 0f, 0f);
		if (roots != null)
			roots.Add(go);
		return go;
	}

	private static GameObject NewChild(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		// A zero local position puts the child at its parent's origin; callers that need an offset
		// set it afterwards.
		go.transform.localPosition = Vector3.zero;
		return go;
	}
}
