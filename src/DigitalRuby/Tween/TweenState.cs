/*
 * Tween run states, and whether stopping a tween completes it.
 */
namespace DigitalRuby.Tween
{
    public enum TweenState
    {
        Running,
        Paused,
        Stopped
    }

    public enum TweenStopBehavior
    {
        DoNotModify,
        Complete
    }
}
