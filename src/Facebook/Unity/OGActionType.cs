/*
 * Values are explicit, so SEND=0, ASKFOR=1 and TURN=2 hold even if members are reordered.
 */
namespace Facebook.Unity
{
    /// <summary>
    /// Types of Open Graph share actions.
    /// </summary>
    public enum OGActionType
    {
        SEND = 0,
        ASKFOR = 1,
        TURN = 2
    }
}
