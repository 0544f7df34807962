// Stand-in for the iTween tween library: linear ValueTo and AudioTo, run in scaled time by a component on the target.
using System.Collections;
using UnityEngine;
public class iTween : MonoBehaviour {
	public enum EaseType { linear }
	Hashtable args;
	AudioSource source;
	float from, to, elapsed;
	bool running;

	public static Hashtable Hash(params object[] pairs) {
		Hashtable h=new Hashtable();
		for (int i=0; i<pairs.Length; i+=2) h[pairs[i]]=pairs[i+1];
		return h;
	}
	public static void ValueTo(GameObject target, Hashtable args) { target.AddComponent<iTween>().args=args; }
	public static void AudioTo(GameObject target, Hashtable args) { ValueTo(target, args); }

	float Get(string key, float value) { return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : value; }

	void Update() {
		float delay=Get("delay", 0), time=Get("time", 1);
		elapsed+=Time.deltaTime;
		if (elapsed<delay) return;
		if (!running) {
			running=true;
			source=args["audiosource"] as AudioSource;
			from=source ? source.volume : Get("from", 0);
			to=Get(source ? "volume" : "to", 0);
		}
		float done=System.Math.Min(1, (elapsed-delay)/time), value=from+(to-from)*done;
		if (source) source.volume=value;
		else if (args["onupdate"] is string update) gameObject.SendMessage(update, value);
		if (done<1) return;
		// A finished tween only leaves the component list here; iTween destroys its component.
		gameObject.components.Remove(this);
		if (args["oncomplete"] is string complete) ((GameObject)(args["oncompletetarget"] ?? gameObject)).SendMessage(complete, null);
	}
}
