// Stand-in for the ad service (not rebuilt): logs each call with its values and shows no ad.
using UnityEngine;
namespace GameADs {
	public enum ReachedPage { InGame, LevelComplete, LevelFail }
	public class AdsManager : MonoBehaviour {
		public static AdsManager Instance;
		public float levelCompleteAdDelay, levelFailAdDelay;
		public bool IsShared;
		void Awake() { Instance=this; }
		public void SetStatus(ReachedPage page) { Debug.Log("ads: status "+page); }
		public void SetStatusWithDelay(ReachedPage page, float delay) { Debug.Log("ads: status "+page+" after "+delay+" s"); }
		public void ShowRateDialog(int level) { Debug.Log("ads: rate dialog at level "+level); }
		public void ShowShareDialog(int level) { Debug.Log("ads: share dialog at level "+level); }
	}
}
