/*
 * Plain data holder for the state kept at a checkpoint, including recorded frames.
 */
using UnityEngine;

public class GSCheckpointData {

	public string level;
	public Vector3 checkpointPosition;
	public int coins;
	public float distanceTime;
	public GSBonusPositions distanceBonus;
	public Vector3 cameraPosition;
	public GSFrame[] record;
}
