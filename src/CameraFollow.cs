using UnityEngine;
public class CameraFollow : MonoBehaviour {

	public static int camviewvalue;
	// Offsets from the bike, one a view.
	public Vector3[] views;

	void LateUpdate ()
	{
		BikeControl bike=FindObjectOfType<BikeControl>();
		if(bike)
		{
			transform.position=bike.transform.position+views[camviewvalue];
		}
	}
}
