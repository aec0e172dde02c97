// Stand-in for the Facebook SDK's result classes: the login result (ILoginResult) and the Graph API result (IGraphResult).
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
	internal abstract class ResultBase : IResult
	{
		public string Error { get; protected set; }
		public IDictionary<string, object> ResultDictionary { get; protected set; }
		public string RawResult { get { return ResultDictionary == null ? string.Empty : JsonSerializer.Serialize(ResultDictionary); } }
		public bool Cancelled { get; protected set; }
	}

	/// <summary>A sign-in: with a token when it succeeded, cancelled without one.</summary>
	internal class LoginResult : ResultBase, ILoginResult
	{
		public LoginResult(AccessToken token)
		{
			AccessToken = token;
			Cancelled = token == null;
			ResultDictionary = token == null
				? new Dictionary<string, object> { { "cancelled", true } }
				: new Dictionary<string, object> { { "user_id", token.UserId } };
		}

		public AccessToken AccessToken { get; private set; }
	}

	/// <summary>A Graph API answer: the object asked for, or an error.</summary>
	internal class GraphResult : ResultBase, IGraphResult
	{
		public GraphResult(IDictionary<string, object> data, string error)
		{
			ResultDictionary = data;
			Error = error;
		}

		public IList<object> ResultList { get { return null; } }
		public Texture2D Texture { get { return null; } }
	}
}
