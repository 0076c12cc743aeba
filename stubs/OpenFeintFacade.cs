// Stand-in of the OpenFeint online service client (sign-in, leaderboards, achievements), which no
// longer runs. No network: it signs the player in on Init, records what it is sent and prints it.
using System.Collections.Generic;
using UnityEngine;

public class OpenFeintFacade {

	bool loggedIn;
	Dictionary<string, long> scores = new Dictionary<string, long>();
	List<long> achievements = new List<long>();

	public void Init(string gameName, string key, string secret, string appId, int orientation) {
		loggedIn = true;
		Debug.Log("OpenFeint: signed in to " + gameName);
	}

	public bool isUserLoggedIn() {
		return loggedIn;
	}

	public void SubmitScore(string boardId, long score) {
		scores[boardId] = score;
		Debug.Log("OpenFeint: score " + score + " submitted to board " + boardId);
	}

	public void UnlockAchievement(long id) {
		Debug.Log("OpenFeint: achievement " + id + " unlocked");
	}

	public void SubmitAchievement(long id) {
		if (!achievements.Contains(id)) {
			achievements.Add(id);
		}
		Debug.Log("OpenFeint: achievement " + id + " submitted");
	}

	public void OpenDashboard() {
		Debug.Log("OpenFeint dashboard");
		foreach (KeyValuePair<string, long> score in scores) {
			Debug.Log("  board " + score.Key + ": " + score.Value);
		}
		foreach (long id in achievements) {
			Debug.Log("  achievement " + id);
		}
	}
}
