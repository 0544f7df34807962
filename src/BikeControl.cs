using UnityEngine;
public class BikeControl : MonoBehaviour {

	// The number of parked bikes cleared in the jump; the ride itself is the engine's physics.
	public static int count;
}
