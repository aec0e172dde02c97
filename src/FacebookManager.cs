using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

// Signs in to Facebook and reads the user's profile (id, name, e-mail, picture) into a USER.UserInfo.
// The callback gets (true, me) or, when the sign-in is cancelled or fails, (false, null);
// the callers then make the server request.
public static class FacebookManager
{
	public delegate void LoginDelegate(bool isLoggedIn, USER.UserInfo me);

	public static void Login(LoginDelegate callback)
	{
		if (!FB.IsInitialized)
		{
			FB.Init(delegate { Login(callback); });
			return;
		}

		FB.LogInWithReadPermissions(new List<string> { "public_profile", "email" }, delegate (ILoginResult result)
		{
			if (result.Cancelled || !string.IsNullOrEmpty(result.Error) || !FB.IsLoggedIn)
			{
				Debug.Log("Facebook login failed : " + result.Error);
				callback(false, null);
				return;
			}

			SetUserInfo(callback);
		});
	}

	// Reads the signed-in user's profile.
	public static void SetUserInfo(LoginDelegate callback)
	{
		FB.API("/me?fields=id,name,email,picture", HttpMethod.GET, delegate (IGraphResult result)
		{
			if (!string.IsNullOrEmpty(result.Error) || result.ResultDictionary == null)
			{
				Debug.Log("Facebook user info failed : " + result.Error);
				callback(false, null);
				return;
			}

			IDictionary<string, object> data = result.ResultDictionary;
			USER.UserInfo me = new USER.UserInfo();
			me.facebookId = GetString(data, "id");
			me.name = GetString(data, "name");
			me.email = GetString(data, "email");
			me.portraitURL = GetString(GetObject(GetObject(data, "picture"), "data"), "url");

			callback(true, me);
		});
	}

	static IDictionary<string, object> GetObject(IDictionary<string, object> data, string key)
	{
		object value;
		if (data != null && data.TryGetValue(key, out value))
			return value as IDictionary<string, object>;
		return null;
	}

	static string GetString(IDictionary<string, object> data, string key)
	{
		object value;
		if (data != null && data.TryGetValue(key, out value) && value != null)
			return value.ToString();
		return string.Empty;
	}
}
