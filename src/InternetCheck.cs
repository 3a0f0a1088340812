/*
 * When Sync.quitWhenNoInternet is set, moves from MainGame to NoInternet if the network is
 * unreachable, or back to MainGame once it is reachable. The check runs on Awake and again on each
 * pause or resume.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InternetCheck : MonoBehaviour
{
	void Awake() {
		if (SceneManager.GetActiveScene().name.Equals("NoInternet")) {
			// On the NoInternet scene, the object tagged Replay is removed.
			Destroy(GameObject.FindGameObjectWithTag("Replay"));
		}
		CheckInternetConnection ();
	}

	public void CheckInternetConnection () {
		if( !Sync.quitWhenNoInternet ) return;

		print ("------------------------ Interneto Check ------------------------");
		if(SceneManager.GetActiveScene().name == "MainGame"){
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				SceneManager.LoadScene("NoInternet");
			}
		} else {
			if (Application.internetReachability != NetworkReachability.NotReachable) {
				SceneManager.LoadScene("MainGame");
			}
		}
	}


	public void OnApplicationPause(bool pause) {
		CheckInternetConnection ();
	}
}
