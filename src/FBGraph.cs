/*
 * Wraps Facebook Graph API calls for the player's profile, friends, invites and app scores, and
 * pushes each parsed result into GameManager.Instance. Every request is asynchronous: FB.API
 * returns at once and its handler runs later, so callers learn of completion only through the
 * optional Action<bool> callbacks or by reading GameManager state afterwards. GetFriends and
 * GetInvitableFriends both feed CacheFriends, which merges everything into one Friends list.
 * GetScores passes its entries to HandleScoresData to build the ranking list, and
 * LoadFriendImgFromID supplies per-user pictures for the ranking rows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Facebook.Unity;

public static class FBGraph
{
	public static void GetPlayerInfo(System.Action<bool> callback)
	{
		string query = "/me?fields=id,first_name,picture.width(120).height(120)";
		// Reports false only on a request error; a missing name or picture still ends in true.
		// When a picture URL exists, true is sent only after the image load finishes, even if that
		// load produced no texture.
		FB.API(query, HttpMethod.GET, delegate(IGraphResult result) {
			
			if(result.Error != null) {
				Debug.LogError(result.Error);
				
				if(callback != null) {
					callback(false);
				}
				return;
			}
			
			string first_name;
			if (result.ResultDictionary.TryGetValue("first_name", out first_name)) {
				if(GameManager.Instance != null) {
					GameManager.Instance.UpdateUserName(first_name);
				}
			}
			
			string pictureURL = GraphUtil.DeserializePictureURL(result.ResultDictionary);
			if(!string.IsNullOrEmpty(pictureURL)) {
				GraphUtil.LoadImgFromURL(pictureURL, 
				               delegate(Texture pictureTexture) {
					if(pictureTexture != null) {
						if(GameManager.Instance != null) {
							GameManager.Instance.UpdateUserPicture(pictureTexture);
						}
					}
					
					if(callback != null) {
						callback(true);
					}
				});
			} else if(callback != null) {
				callback(true);
			}
		});
	}
	
	public static void GetPlayerPicture()
	{
		FB.API(GraphUtil.GetPictureQuery("me", 128, 128, null, false), HttpMethod.GET, PlayerPictureCallback);
	}
	
	/// <summary>
	/// Kept as a static delegate field and reads result.Texture directly, so it depends on the
	/// picture query returning image data rather than JSON.
	/// </summary>
	private static FacebookDelegate<IGraphResult> PlayerPictureCallback = (IGraphResult result) => {
		
		if(result.Error != null) {
			Debug.LogError(result.Error);
			return;
		}
		
		if(result.Texture == null) {
			Debug.Log("PlayerPictureCallback: No Texture returned");
			return;
		}
		
		if(GameManager.Instance != null) {
			GameManager.Instance.UpdateUserPicture(result.Texture);
		}
	};
	
	
	public static void GetFriends()
	{
		string query = "/me/friends?fields=id,first_name,picture.width(128).height(128)&limit=100";
		FB.API(query, HttpMethod.GET, GetFriendsCallback);
	}
	
	private static void GetFriendsCallback(IGraphResult result)
	{
		if (result.Error != null) {
			Debug.LogError (result.Error);
		} else {
			object friendsListObj;
            // Only the entries in this response's data list are cached; no pages beyond these
            // first 100 are requested here.
            if (result.ResultDictionary.TryGetValue ("data", out friendsListObj)) {
                var friendsList = (List<object>)friendsListObj;
				CacheFriends(friendsList);
			}
		}
	}
	
	public static void GetInvitableFriends()
	{
		string query = "/me/invitable_friends?fields=id,first_name,picture.width(128).height(128)&limit=100";
		FB.API(query, HttpMethod.GET, GetInvitableFriendsCallback);
	}	
	
	public static void InviteFriends(string msg)
	{
		List<object> filters = new List<object>();
		// The app_non_users filter limits the request dialog to friends who don't use the app yet.
		filters.Add("app_non_users");
		
		FB.AppRequest(
			message: msg,
			title: "'Add Ball' Invitation",
			filters: filters,
			data: "invite",
			callback: InviteFriendsCallback
			);
	}
	
	private static void InviteFriendsCallback(IAppRequestResult result)
	{
		Debug.Log(result.RawResult);
	}
	
	private static void GetInvitableFriendsCallback(IGraphResult result)
	{
		if (result.Error != null) {
			Debug.LogError (result.Error);
		} else {
			object friendsListObj;
            if (result.ResultDictionary.TryGetValue ("data", out friendsListObj)) {
                var friendsList = (List<object>)friendsListObj;
				CacheFriends(friendsList);
			}
		}
	}
	
	private static void CacheFriends(List<object> newFriends)
	{
		if (GameManager.Instance != null) {
			// A non-empty existing list is appended to, so fetching friends and then invitable
			// friends yields one combined list; a null or empty list is replaced outright.
			if(GameManager.Instance.Friends != null && GameManager.Instance.Friends.Count > 0) {
				GameManager.Instance.Friends.AddRange(newFriends);
			} else {
				GameManager.Instance.Friends = newFriends;
			}
		} 
	}
	
	public static void GetScores(System.Action<bool> callback = null)
	{
		FB.API("/app/scores?fields=score,user", HttpMethod.GET, delegate(IGraphResult result) {
			
			if (result.Error != null) {
				Debug.LogError(result.Error);
				
				if(callback != null) {
					callback(false);
				}
				return;
				
			}
			
			Debug.Log(result.RawResult);
			
			var scoresList = new List<object> ();
			object scoresObj;
			// A response without data leaves an empty list, which still replaces GameManager's
			// scores and reports success.
			if (result.ResultDictionary.TryGetValue ("data", out scoresObj)) {
				scoresList = (List<object>)scoresObj;
			}
			
			HandleScoresData(scoresList);
			
			if(callback != null) {
				callback(true);
			}
			
		});	
		
	}
	
	private static void HandleScoresData(List<object> scoresResponse)
	{
		List<ScoreInfo> scores = new List<ScoreInfo>();
		
		// Each entry must hold a user dictionary with id and name and a score convertible to int;
		// the ranking keeps the server's order.
		foreach(object dict in scoresResponse) {
			
			// Get a dictionary for the response
			var anEntry = (Dictionary<string, object>)dict;
			var playerInfo = (Dictionary<string, object>)anEntry["user"];
			
			ScoreInfo info = new ScoreInfo();
			info.id = (string)playerInfo["id"];
			info.name = (string)playerInfo["name"];
			info.score = System.Convert.ToInt32 (anEntry["score"]);
			
			if (string.Equals (info.id, AccessToken.CurrentAccessToken.UserId)) {
				
				// For the local player the larger of server and local score wins: server 120 and
				// local 150 gives 150, written back into the entry as a string, into info, and
				// into GameManager with false as SetScore's second argument.
				int myScore = GraphUtil.GetScoreFromEntry(anEntry);
				Debug.Log("Local players score on server is " + myScore);
				
				if(GameManager.Instance != null) {
					// If the value is not the score the user just got 
					// Override the score being displayed with what we got 
					// So that the latest value is displayed.
					if(myScore < GameManager.Instance.GetScore()) {
						Debug.Log("Locally overriding with just acquired score: " + GameManager.Instance.GetScore());
						myScore = GameManager.Instance.GetScore();
					}
					
					anEntry["score"] = myScore.ToString();
					info.score = myScore;
					GameManager.Instance.SetScore(myScore, false);
				}
				
			}
			
			scores.Add(info);
		}
		
		GameManager.Instance.Scores = scores;
		
	}
	
	public static void LoadFriendImgFromID(string userID, System.Action<Texture> callback)
	{
		// Unlike GetPlayerPicture, the response here is read as JSON whose data.url is then
		// downloaded by GraphUtil.LoadImgFromURL.
		FB.API(GraphUtil.GetPictureQuery(userID, 128, 128, null, true), HttpMethod.GET, delegate(IGraphResult result) {

			if (result.Error != null) {
				Debug.LogError(result.Error + ": for friend " + userID);
				return;
			}
			
			// Extract the URL from the data property
			object dataValue;
			if (result.ResultDictionary.TryGetValue ("data", out dataValue)) {
			
				var dataDict = (Dictionary<string, object>)dataValue;
				
				// Start the loading of the actual image using LoadImgFromURL
				GraphUtil.LoadImgFromURL((string)dataDict["url"], callback);
			} else {
				// Without data the callback gets null, so a caller waiting on it can finish.
				if(callback != null) {
					callback(null);
				}
			}
		});		
	}
}
