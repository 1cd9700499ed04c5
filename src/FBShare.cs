/*
 * Posts the player's score to /me/scores and deletes scores through the Graph API. A post reports
 * success as a bool, while a delete only logs its result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

/// <summary>
/// Posts and deletes scores through the Graph API.
/// </summary>
public static class FBShare
{
	public static void PostScore(int score, Action<bool> callback)
	{
		var data = new Dictionary<string, string>() { { "score", score.ToString() } };

		FB.API("/me/scores", HttpMethod.POST, delegate(IGraphResult result)
		{
			if (result.Error != null) Debug.LogError(result.Error);

			if (callback != null) callback(result.Error == null);
		}, data);
	}

	public static void DeleteScore(bool isAll)
	{
		// With isAll true every score of the app goes, through /app/scores; with false only the
		// player's own.
		FB.API(isAll ? "/app/scores" : "/me/scores", HttpMethod.DELETE, delegate(IGraphResult result)
		{
			Debug.Log("Delete score => " + (result.Error ?? result.RawResult));
		});
	}
}
