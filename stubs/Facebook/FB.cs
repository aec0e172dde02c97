// Stand-in for the Facebook SDK for Unity's FB class: no dialog, no network. Every call answers at once.
// Sign-in answers as the user the environment names: FB_USER_ID (not set or empty = the login is cancelled),
// FB_USER_NAME, FB_USER_EMAIL and FB_USER_PICTURE (a picture URL; not set = no picture).
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	public static class FB
	{
		static AccessToken token;

		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get { return token != null; } }

		public static void Init(InitDelegate onInitComplete)
		{
			IsInitialized = true;
			if (onInitComplete != null) onInitComplete();
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			string id = Setting("FB_USER_ID");
			if (id.Length > 0) token = new AccessToken(id);
			if (callback != null) callback(new LoginResult(id.Length > 0 ? token : null));
		}

		public static void LogOut()
		{
			token = null;
		}

		/// <summary>A Graph API call: answers as the signed-in user's profile ("me") with id, name, email and picture.</summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
		{
			if (callback == null) return;
			if (token == null)
			{
				callback(new GraphResult(null, "not logged in"));
				return;
			}
			var me = new Dictionary<string, object> { { "id", token.UserId }, { "name", Setting("FB_USER_NAME") } };
			string email = Setting("FB_USER_EMAIL"), picture = Setting("FB_USER_PICTURE");
			if (email.Length > 0) me["email"] = email;
			if (picture.Length > 0) me["picture"] = new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "url", picture } } } };
			callback(new GraphResult(me, null));
		}

		static string Setting(string name)
		{
			return Environment.GetEnvironmentVariable(name) ?? string.Empty;
		}
	}
}
