/*
 * Builds one skinned character mesh from a set of part prefabs named in a pipe-separated config
 * string. Awake maps every transform under root by name; Start then loads each named prefab from
 * Resources/Meshes, and each AddPart rebuilds the combined mesh and plays a clip for that part's
 * group before handing over to random idles. generate merges every part's submeshes, materials and
 * bones into this object's SkinnedMeshRenderer and rewrites config from the part object names, so
 * after a rebuild config mirrors the current parts. Bones must be mapped before any part is added,
 * because generate looks each bone name up in that map.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GSCharacter : MonoBehaviour
{
	public Transform root;
	public string config;
	public bool isShadow;
	public string[] idles;

	/// <summary>
	/// Bone transforms under root, keyed by object name; Dictionary.Add throws on a repeated key,
	/// so bone names under root must be unique.
	/// </summary>
	private Dictionary<string, Transform> bones = new Dictionary<string, Transform>(30);
	/// <summary>
	/// At most one part per group, so a new part of an existing group replaces the old one.
	/// </summary>
	private Dictionary<GSRiderPart.Group,GSRiderPart> parts = new Dictionary<GSRiderPart.Group, GSRiderPart>();
	
	void Awake()
	{
		useGUILayout = false;
		initializeBones();
	}
	
	void Start()
	{
		initializeParts();
		generate();
	}
	
	public string Config
	{
		get { return config; }
		// Setting Config reloads every part at once, and each loaded part triggers its own mesh
		// rebuild.
		set { config = value; initializeParts(); }
	}
	
	public GSRiderPart[] GetParts()
	{
		return new List<GSRiderPart>(parts.Values).ToArray();
	}

	public void AddPart(GSRiderPart part)
	{
		// Stores the skinned version returned by GetSkinnedPart, keyed by its group.
		parts[part.group] = part.GetSkinnedPart();
		generate();

		// animation
		if(animation) {
			// Stops any earlier part clip so that only one playOnce runs at a time.
			StopCoroutine("playOnce");
			if(part.group == GSRiderPart.Group.Arm)
				StartCoroutine("playOnce", "gloves");
			else if(part.group == GSRiderPart.Group.Foot)
				StartCoroutine("playOnce", "boots");
			else if(part.group == GSRiderPart.Group.Head)
				StartCoroutine("playOnce", "helmet");
			else if(part.group == GSRiderPart.Group.Body)
				StartCoroutine("playOnce", "cloth");
			else if(part.group == GSRiderPart.Group.Leg)
				StartCoroutine("playOnce", "pants");
		}
	}

	IEnumerator playOnce(string clipName)
	{
		StopCoroutine("playIdle");
		var state = animation[clipName];
		state.time = 0;
		animation.CrossFade(clipName, 1f);
		// Waits until one second before the clip ends, matching the 1 second crossfade, so the
		// idle fade starts as the clip finishes; for example, a 3 s clip hands over to the idles
		// after 2 s.
		yield return new WaitForSeconds(state.length - 1f);
		StartCoroutine("playIdle");
	}

	IEnumerator playIdle()
	{
		if(idles != null && idles.Length > 0)
		while(true) {
			string clipName = ArrayUtils.RandomItem(idles);
			// With more than one idle, it rerolls until the pick differs from a clip already
			// playing, so the same idle does not repeat back to back.
			while(idles.Length > 1 && animation.IsPlaying(clipName)) {
				clipName = ArrayUtils.RandomItem(idles);
			}

			var state = animation[clipName];
			state.time = 0;
			animation.CrossFade(clipName, 0.4f);
			// As in playOnce, the next idle starts one crossfade length (0.4 s) before this one
			// ends.
			yield return new WaitForSeconds(state.length - 0.4f);
		}
	}

	void generate()
	{
		List<string> names = new List<string>();
		List<CombineInstance> combiner = new List<CombineInstance>();
		List<Material> mats = new List<Material>();
		List<Transform> bns = new List<Transform>();
		// Materials, submeshes and bones are appended in the same part order, so material n lines
		// up with combined submesh n.
		foreach(GSRiderPart entry in parts.Values) {
			names.Add(entry.gameObject.name);
			SkinnedMeshRenderer r = entry.GetComponent<SkinnedMeshRenderer>();
			mats.AddRange(r.sharedMaterials);
			for(int l = 0; l < r.sharedMesh.subMeshCount; l++) {
				CombineInstance i = new CombineInstance();
				i.mesh = r.sharedMesh;
				i.subMeshIndex = l;
				combiner.Add(i);
			}
			foreach(string e in entry.bones) {
				// Each part lists bone names, and they are resolved through the map built in
				// Awake.
				bns.Add(bones[e]);
			}
		}

		SkinnedMeshRenderer meshRenderer = GetComponent<SkinnedMeshRenderer>();
		if(!meshRenderer) {
			meshRenderer = gameObject.AddComponent<SkinnedMeshRenderer>();
			meshRenderer.useLightProbes = true;
		}
		meshRenderer.sharedMesh = new Mesh();
		meshRenderer.rootBone = root;
		// mergeSubMeshes false keeps one submesh per CombineInstance, so each keeps its own
		// material; useMatrices false leaves the source vertex positions unchanged.
		meshRenderer.sharedMesh.CombineMeshes(combiner.ToArray(), false, false);
		meshRenderer.bones = bns.ToArray();
		meshRenderer.materials = mats.ToArray();

		if(isShadow) {
			// Shadow copies get materials from Clone with a half-grey colour at half alpha. The
			// lowest quality level uses an unlit shader, and otherwise the user option selects a
			// transparent shader; with neither, the plain materials stay.
			if(Quality.Level == QualityLevels.Bad) {
				Shader shader = Shader.Find("Unlit/Texture");
				List<Material> mmats = new List<Material>();
				for(int l = 0; l < mats.Count; l++) {
					Material mt = mats[l].Clone();
					mt.shader = shader;
					mt.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
					mmats.Add(mt);
				}
				meshRenderer.materials = mmats.ToArray();
			}
			else if(UserPrefs.Get(UserPrefs.Options.TransparentShadow)) {
				Shader shader = Shader.Find("Vellatix/SimpleTransparent");
				List<Material> mmats = new List<Material>();
				for(int l = 0; l < mats.Count; l++) {
					Material mt = mats[l].Clone();
					mt.shader = shader;
					mt.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
					mmats.Add(mt);
				}
				meshRenderer.materials = mmats.ToArray();
			}
		}

		// Rebuilds config from the prefab object names, so Config returns the current part list.
		config = string.Join("|", names.ToArray());
	}

	void initializeBones()
	{
		foreach(Transform bone in root.GetComponentsInChildren<Transform>()) {
			bones.Add(bone.gameObject.name, bone);
		}
	}

	void initializeParts()
	{
		parts.Clear();

		// Empty entries, for example from a trailing '|', are skipped below.
		string[] names = config.Trim().Split('|');

		foreach(string entry in names) {
			if(!string.IsNullOrEmpty(entry)) {
				GameObject prefab = (GameObject) Resources.Load(string.Concat("Meshes/", entry));
				if(prefab == null) {
					// The first missing prefab abandons this config and switches to the default
					// set.
					ReinitializeParts();
					return;
				}
				GSRiderPart part = prefab.GetComponent<GSRiderPart>();
				AddPart(part);
			}
		}
	}

	void ReinitializeParts()
	{
		// errorOccure lets the fallback run only once; if the default set also fails, only an
		// error is logged, and the parts added before the failure stay.
		if(!errorOccure) {
			errorOccure = true;
			config = GSApp._defaultCharacterSet;
			initializeParts();
		}
		else {
			Debug.LogError("Parts can not be loaded!");
		}
	}

	bool errorOccure = false;

}
