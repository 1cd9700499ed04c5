/*
 * Wraps the Facebook SDK's init and login so that callers get a single success flag in a callback.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;

/// <summary>
/// Facebook initialisation and login with the read permissions the ranking needs.
/// </summary>
public static class FBLogin
{
	public static void Init(Action<bool> callback)
	{
		if (FB.IsInitialized)
		{
			// When the SDK is already initialised, the callback runs before Init returns.
			if (callback != null) callback(true);
			return;
		}

		FB.Init(delegate
		{
			if (callback != null) callback(FB.IsInitialized);
		});
	}

	public static bool IsLogin()
	{
		return FB.IsInitialized && FB.IsLoggedIn;
	}

	public static void PromptForLogin(Action<bool> callback)
	{
		List<string> permissions = new List<string>() { "public_profile", "user_friends" };

		FB.LogInWithReadPermissions(permissions, delegate(ILoginResult result)
		{
			// A login counts only with no error, no cancel, and FB reporting logged in afterwards.
			bool isSuccess = result.Error == null && !result.Cancelled && FB.IsLoggedIn;

			if (callback != null) callback(isSuccess);
		});
	}

	public static void Logout()
	{
		FB.LogOut();
	}

	public static string GetID()
	{
		if (IsLogin() && AccessToken.CurrentAccessToken != null)
		{
			return AccessToken.CurrentAccessToken.UserId;
		}

		// Gives an empty string, not null, when not logged in or when there is no token.
		return string.Empty;
	}
}
