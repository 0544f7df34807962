// Stand-in for the Unity engine (not rebuilt): only what the scripts call, and a player loop that plays frames.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
namespace UnityEngine {
	public class Object {
		public string name="";
		public static implicit operator bool(Object o) { return o!=null; }
		/// <summary>
		/// Unlike Unity, whose copy keeps the original's active state and children, this copy is
		/// always active, has no children and holds shallow copies of the components.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source=(GameObject)original, copy=new GameObject(source.name+"(Clone)");
			foreach (Component c in source.components.Skip(1)) {
				Component k=(Component)c.MemberwiseClone();
				k.gameObject=copy;
				copy.components.Add(k);
			}
			copy.transform.position=position;
			copy.transform.rotation=rotation;
			return copy;
		}
		public static T FindObjectOfType<T>() where T : Object {
			return GameObject.All.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
		}
	}
	public class GameObject : Object {
		public static List<GameObject> All=new List<GameObject>();
		public List<Component> components=new List<Component>();
		/// <summary>
		/// Only this flag is checked here, never the parents': an object under an inactive parent
		/// still gets frames and is found, unlike Unity, which uses activeInHierarchy.
		/// </summary>
		public bool activeSelf=true;
		public Transform transform;
		public GameObject(string name) { this.name=name; All.Add(this); transform=AddComponent<Transform>(); }
		public void SetActive(bool value) { activeSelf=value; }
		/// <summary>
		/// Awake waits for the next frame PlayerLoop plays, whereas Unity runs it inside
		/// AddComponent when the object is active.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() { T c=new T { gameObject=this }; components.Add(c); return c; }
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public void SendMessage(string method, object value) { foreach (Component c in components.ToList()) c.Call(method, value); }
	}
	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		internal void Call(string method, object value=null) {
			MethodInfo m=GetType().GetMethod(method, BindingFlags.Instance|BindingFlags.Public|BindingFlags.NonPublic);
			try { m?.Invoke(this, m.GetParameters().Length==0 ? null : new[] { value }); }
			catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
		}
	}
	public class Transform : Component {
		public Vector3 position, localScale=new Vector3(1, 1, 1);
		public Quaternion rotation=Quaternion.identity;
		public Transform parent;
	}
	public class Behaviour : Component { public bool enabled=true; }
	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		public static void print(object message) { Debug.Log(message); }
		public void Invoke(string method, float time) { PlayerLoop.invokes.Add((this, method, Time.time+time)); }
		public void CancelInvoke(string method) { PlayerLoop.invokes.RemoveAll(i => i.target==this && i.method==method); }
	}
	public static class PlayerLoop {
		internal static List<(MonoBehaviour target, string method, float due)> invokes=new List<(MonoBehaviour, string, float)>();
		// Plays frames of 20 ms for the given seconds; game time runs at Time.timeScale.
		public static void Play(float seconds) {
			for (int frame=0; frame<seconds*50; frame++) {
				Time.deltaTime=0.02f*Time.timeScale;
				Time.time+=Time.deltaTime;
				List<MonoBehaviour> live=GameObject.All.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
				foreach (MonoBehaviour b in live) if (!b.awoken) { b.awoken=true; b.Call("Awake"); }
				foreach (MonoBehaviour b in live) if (b.enabled && !b.started) { b.started=true; b.Call("Start"); }
				foreach (MonoBehaviour b in live) if (b.enabled) b.Call("Update");
				foreach (MonoBehaviour b in live) if (b.enabled) b.Call("LateUpdate");
				foreach (var i in invokes.Where(i => i.due<=Time.time).ToList()) {
					invokes.Remove(i);
					if (GameObject.All.Contains(i.target.gameObject)) i.target.Call(i.method);
				}
			}
		}
	}
	public class Camera : Behaviour {}
	public class Canvas : Behaviour {}
	public class Light : Behaviour { public float intensity=1; }
	public class BoxCollider : Behaviour {}
	public class Material : Object {}
	public static class RenderSettings { public static Material skybox; }
	public class AudioSource : Behaviour {
		public float volume;
		public bool isPlaying;
		public void Play() { isPlaying=true; }
		public void Stop() { isPlaying=false; }
	}
	public static class AudioListener { public static float volume=1; }
	public static class Time { public static float time, deltaTime, timeScale=1; }
	public static class Random {
		static System.Random generator=new System.Random();
		public static int Range(int min, int max) { return generator.Next(min, max); }
	}
	public static class Mathf {
		public static float Lerp(float a, float b, float t) { t=System.Math.Clamp(t, 0f, 1f); return a*(1-t)+b*t; }
	}
	public static class Debug { public static void Log(object message) { System.Console.WriteLine(message); } }
	public static class PlayerPrefs {
		/// <summary>
		/// Kept in memory only, unlike Unity, which saves to disk.
		/// </summary>
		static Dictionary<string, object> saved=new Dictionary<string, object>();
		public static int GetInt(string key, int value=0) { return saved.TryGetValue(key, out object v) ? (int)v : value; }
		public static void SetInt(string key, int value) { saved[key]=value; }
		public static string GetString(string key) { return saved.TryGetValue(key, out object v) ? (string)v : ""; }
		public static void SetString(string key, string value) { saved[key]=value; }
	}
	/// <summary>
	/// Progress is 1 at once here; in Unity it climbs while the scene loads.
	/// </summary>
	public class AsyncOperation { public float progress=1; }
	public static class Application {
		public static string loadedLevelName;
		// The stand-in has every scene at hand: whoever plays the frames builds the named scene.
		public static AsyncOperation LoadLevelAsync(string name) { loadedLevelName=name; return new AsyncOperation(); }
	}
	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x=x; this.y=y; this.z=z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x+b.x, a.y+b.y, a.z+b.z); }
		public static Vector3 operator *(Vector3 a, float k) { return new Vector3(a.x*k, a.y*k, a.z*k); }
		public override string ToString() { return "("+x+", "+y+", "+z+")"; }
	}
	public struct Quaternion {
		public float x, y, z, w;
		public static Quaternion identity { get { return new Quaternion { w=1 }; } }
	}
}
namespace UnityEngine.UI {
	public class Text : Behaviour { public string text=""; }
	public class Image : Behaviour { public float fillAmount; }
	public class Button : Behaviour { public bool interactable=true; }
}
