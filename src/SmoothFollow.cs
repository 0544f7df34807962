/*
 * Each late frame eases its object toward a point height above and distance behind the first
 * active bike, x and z by rotationDamping and y by heightDamping times the frame time; without a
 * bike it stays put.
 */
using UnityEngine;
public class SmoothFollow : MonoBehaviour {

	public static SmoothFollow Instance;
	public float distance;
	public float height;
	public float heightDamping;
	public float rotationDamping;

	void Awake () {
		Instance=this;
	}

	void LateUpdate ()
	{
		BikeControl bike=FindObjectOfType<BikeControl>();
		if(!bike)
		{
			return;
		}
		// Trails the bike from distance behind and height above it.
		Vector3 wanted=bike.transform.position+new Vector3(0f,height,-distance);
		Vector3 now=transform.position;
		float turn=rotationDamping*Time.deltaTime;
		transform.position=new Vector3(Mathf.Lerp(now.x,wanted.x,turn),Mathf.Lerp(now.y,wanted.y,heightDamping*Time.deltaTime),Mathf.Lerp(now.z,wanted.z,turn));
	}
}
