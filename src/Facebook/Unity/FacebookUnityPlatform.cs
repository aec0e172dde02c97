/*
 * Platform identifiers; the default value is Unknown, then Android=1 through WebPlayer=4.
 */
namespace Facebook.Unity
{
    /// <summary>
    /// Enum of supported platforms.
    /// </summary>
    internal enum FacebookUnityPlatform
    {
        Unknown = 0,
        Android,
        IOS,
        WebGL,
        WebPlayer,
    }
}
