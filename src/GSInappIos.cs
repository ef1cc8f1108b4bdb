/*
 * Declares a component with no members.
 */
using UnityEngine;

public class GSInappIos : MonoBehaviour {
	
}
