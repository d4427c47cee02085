/*
 * Reconnects to Google Play on start if a past connection was recorded in PlayerPrefs, and records
 * each successful connection under that key. Logout deletes the key, so the next start does not
 * connect.
 */
using System;
using SA.Common.Pattern;
using UnityEngine;

public class PlaystoreController : MonoBehaviour
{
	private void Start()
	{
		GooglePlayConnection.ActionConnectionResultReceived += new Action<GooglePlayConnectionResult>(this.ActionConnectionResultReceived);
		if (PlayerPrefs.HasKey("googleplay"))
		{
			Singleton<GooglePlayConnection>.Instance.Connect();
		}
	}
	
	private void ActionConnectionResultReceived(GooglePlayConnectionResult result)
	{
		if (result.IsSuccess)
		{
			Debug.Log("connected");
			PlayerPrefs.SetInt("googleplay", 1);
			PlayerPrefs.Save();
		}
		else
		{
			Debug.Log("Connection failed with code: " + result.code);
		}
	}
	
	private void OnDestroy()
	{
		// Delegates compare by target and method, so this new delegate removes the one added in
		// Start.
		GooglePlayConnection.ActionConnectionResultReceived -= new Action<GooglePlayConnectionResult>(this.ActionConnectionResultReceived);
	}
	
	public void Logout()
	{
		PlayerPrefs.DeleteKey("googleplay");
		PlayerPrefs.Save();
	}
}
