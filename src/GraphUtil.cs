/*
 * Builds Graph picture queries, digs the picture URL out of a parsed user object, downloads an
 * image in a coroutine and reads a score entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helpers for Graph API queries and their answers.
/// </summary>
public static class GraphUtil
{
	public static string GetPictureQuery(string facebookID, int? width = null, int? height = null, string type = null, bool onlyURL = false)
	{
		string query = string.Format("/{0}/picture", facebookID);
		// The first parameter gets '?' and each one after it '&'. For example, "me" with width 100
		// and onlyURL gives "/me/picture?width=100&redirect=false".
		string param = "?";

		if (width != null)
		{
			query += param + "width=" + width.ToString();
			param = "&";
		}
		if (height != null)
		{
			query += param + "height=" + height.ToString();
			param = "&";
		}
		if (type != null)
		{
			query += param + "type=" + type;
			param = "&";
		}
		if (onlyURL)
		{
			// With redirect=false, the Graph API answers with JSON holding the URL instead of the
			// image itself.
			query += param + "redirect=false";
		}

		return query;
	}

	public static string DeserializePictureURL(object userObject)
	{
		// Expects user["picture"]["data"]["url"]. Any level that is missing or of another type
		// gives null.
		var user = userObject as IDictionary<string, object>;
		object pictureObj;
		if (user == null || !user.TryGetValue("picture", out pictureObj))
		{
			return null;
		}

		var picture = pictureObj as IDictionary<string, object>;
		object dataObj;
		if (picture == null || !picture.TryGetValue("data", out dataObj))
		{
			return null;
		}

		var data = dataObj as IDictionary<string, object>;
		object url;
		if (data == null || !data.TryGetValue("url", out url))
		{
			return null;
		}

		return url as string;
	}

	public static void LoadImgFromURL(string imgURL, Action<Texture> callback)
	{
		Coroutiner.StartCoroutine(LoadImgEnumerator(imgURL, callback));
	}

	static IEnumerator LoadImgEnumerator(string imgURL, Action<Texture> callback)
	{
		WWW www = new WWW(imgURL);
		// Yielding the WWW waits until the download has finished or failed.
		yield return www;

		if (www.error != null)
		{
			Debug.LogError(www.error);
			// On failure the error is logged and the callback gets a null texture.
			if (callback != null) callback(null);
			yield break;
		}

		if (callback != null) callback(www.texture);
	}

	public static int GetScoreFromEntry(object obj)
	{
		// The cast throws if obj is not a Dictionary<string, object>. Convert.ToInt32 takes a
		// long, double or numeric string score.
		var entry = (Dictionary<string, object>)obj;
		return Convert.ToInt32(entry["score"]);
	}
}
