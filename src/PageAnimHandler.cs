/*
 * Grows its page from scale 0 to 1 over half a second, or shrinks it back and deactivates it once
 * the shrink ends.
 */
using UnityEngine;
public class PageAnimHandler : MonoBehaviour {

	public void Call_TweenIn()
	{
		iTween.ValueTo(gameObject,iTween.Hash("from",0f,"to",1f,"time",0.5f,"onupdate","Scale"));
	}

	public void Call_TweenOut()
	{
		iTween.ValueTo(gameObject,iTween.Hash("from",1f,"to",0f,"time",0.5f,"onupdate","Scale","oncomplete","Hide"));
	}

	void Scale(float value)
	{
		transform.localScale=new Vector3(value,value,value);
	}

	void Hide()
	{
		gameObject.SetActive(false);
	}
}
