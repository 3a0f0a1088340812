/*
 * Downloads a JSON settings document and copies its values into static fields read elsewhere: test
 * mode, quit-on-no-internet, ad mode and id, and the replay count in Configuration. The object
 * survives scene loads and syncs again after every scene load through the coroutine, which does
 * not block frames; SyncNow makes the same request synchronously.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;
using System;
using System.Net;
using System.IO;
using UnityEngine.SceneManagement;

public class Sync : MonoBehaviour {
	public static bool isTest;
	public static bool quitWhenNoInternet;
	String url;

	public float timeOut = 120;

	public static int synced;

	public static int  adMode;
	public static string adModeAd;

	public static Sync instance = null;
	void Awake ()
	{
		url = "http://game-settings.example/boxinvaders_settings.php";
		instance = this;
		// Kept across scene loads, so the sceneLoaded subscription made in OnEnable stays in place
		// while this object is enabled.
		GameObject.DontDestroyOnLoad(this.gameObject);
	}

	void Start () {
		StartCoroutine (SyncCoroutine ());
	}
    void OnEnable()
    {
        SceneManager.sceneLoaded += SceneManager_sceneLoaded;
    }
    void SceneManager_sceneLoaded(Scene scene, LoadSceneMode mode)
    {
        StartCoroutine(SyncCoroutine());
    }
    void OnDisable()
    {
        SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
    }
	IEnumerator SyncCoroutine()
	{
		float start = Time.time;
        if (StaticManager.printsEnabled)
		    Debug.Log ("--- Sync Start ---");
		using (WWW www = new WWW (url)) {
			// Polls once per frame until the request finishes; on error, the earlier static values
			// are kept and Read is not called.
			do {
				yield return null;
			} while (!www.isDone);
			if (!string.IsNullOrEmpty (www.error)) {
	            if (StaticManager.printsEnabled)
				    Debug.Log ("SYNC ERROR => " + www.error);
				yield break;
			}
			Read (www.text);
			if (StaticManager.printsEnabled)
			    Debug.Log ("SYNC TIME => " + (Time.time - start));
		}
	}
	public void SyncNow()
	{
		HttpWebRequest request = (HttpWebRequest)WebRequest.Create (url);
		// Sends the process's default credentials, and the call waits for the whole response
		// before parsing.
		request.Credentials = CredentialCache.DefaultCredentials;
		using (HttpWebResponse response = (HttpWebResponse)request.GetResponse ())
		using (StreamReader reader = new StreamReader (response.GetResponseStream (), System.Text.Encoding.UTF8)) {
			String responseString = reader.ReadToEnd ();
	        if (StaticManager.printsEnabled)
			    print ("ERGEBNIS " + responseString);
			Read (responseString);
		}
	}
	public void Read(string json)
	{
		var node = JSONNode.Parse (json);
		isTest = node ["test"].AsBool;
        if (StaticManager.printsEnabled)
		    Debug.Log ("Test => " + isTest);
		quitWhenNoInternet = node ["internetQuit"].AsBool;
        if (StaticManager.printsEnabled)
		    Debug.Log ("Quit when no internet => " + quitWhenNoInternet);
		adMode = node ["adMode"].AsInt;
        if (StaticManager.printsEnabled)
		    Debug.Log ("Admode => " + adMode);
		adModeAd = node ["adID"];
        if (StaticManager.printsEnabled)
		    Debug.Log ("Admode id => " + adModeAd);
		Configuration.showingAfterThisReplays = node ["refresh"].AsInt;
        if (StaticManager.printsEnabled)
	        Debug.Log ("Refresh rate => " + Configuration.showingAfterThisReplays);
		// A true finito flag quits the application right after the other values are stored.
		if(node ["finito"].AsBool)
			Application.Quit ();

		// Counts every completed Read call, from either path.
		synced++;
	}
}
