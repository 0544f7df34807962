using UnityEngine;
public class MoveUIBase : MonoBehaviour {

	// Where the element starts, as an offset from its place.
	public Vector3 startOffset;
	Vector3 place;

	void Awake () {
		place=transform.position;
	}

	public void CallStart()
	{
		iTween.ValueTo(gameObject,iTween.Hash("from",1f,"to",0f,"time",0.5f,"onupdate","Move"));
	}

	void Move(float value)
	{
		transform.position=place+startOffset*value;
	}
}
