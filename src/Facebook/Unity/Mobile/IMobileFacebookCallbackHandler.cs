/*
 * Adds app invite, token refresh and deferred app link completions to the callback handler, each
 * receiving the raw message string.
 */
namespace Facebook.Unity.Mobile
{
    /// <summary>
    /// For the adapter of SDK responses to the platform independent
    /// result handler.
    /// </summary>
    internal interface IMobileFacebookCallbackHandler : IFacebookCallbackHandler
    {
        void OnAppInviteComplete(string message);
        void OnRefreshCurrentAccessTokenComplete(string message);
        void OnFetchDeferredAppLinkComplete(string message);
    }
}
