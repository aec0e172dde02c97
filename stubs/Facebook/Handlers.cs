// Stand-in for the Facebook SDK's callback plumbing that the game's SDK fragment (src/Facebook/Unity/Mobile) extends;
// nothing calls it here, so it holds no members.
namespace Facebook.Unity
{
	internal interface IFacebookCallbackHandler
	{
	}

	internal interface IFacebookResultHandler
	{
	}

	internal class ResultContainer
	{
	}
}
