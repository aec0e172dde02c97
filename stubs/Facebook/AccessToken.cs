// Stand-in for the Facebook SDK's AccessToken: here it only says whose sign-in it is.
namespace Facebook.Unity
{
	public class AccessToken
	{
		internal AccessToken(string userId)
		{
			UserId = userId;
		}

		public string UserId { get; private set; }
	}
}
