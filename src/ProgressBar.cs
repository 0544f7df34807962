/*
 * Sets the shared instance on waking and shows a set load operation's progress as the bar's fill.
 */
using UnityEngine;
using UnityEngine.UI;
public class ProgressBar : MonoBehaviour {

	public static ProgressBar Instance;
	public AsyncOperation AsyncOperationObj;
	public Image bar;

	void Awake () {
		Instance=this;
	}

	void Update ()
	{
		if(AsyncOperationObj!=null)
		{
			bar.fillAmount=AsyncOperationObj.progress;
		}
	}
}
