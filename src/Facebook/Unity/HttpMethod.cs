/*
 * Request verbs with no explicit values, so GET is 0 and the default.
 */
namespace Facebook.Unity
{
    public enum HttpMethod
    {
        GET,
        POST,
        DELETE,
    }
}
