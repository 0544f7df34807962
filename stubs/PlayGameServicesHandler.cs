// Stand-in for the leaderboard and achievement service (not rebuilt): logs what it gets.
using UnityEngine;
public class PlayGameServicesHandler : MonoBehaviour {
	public static PlayGameServicesHandler Instance;
	void Awake() { Instance=this; }
	public void PushScoreToLeaderBoard(int score, System.Action<bool> callback) { Debug.Log("services: leaderboard score "+score); }
	public void UnlockAchievement(int id) { Debug.Log("services: achievement "+id); }
}
