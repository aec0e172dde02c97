/*
 * Connection events stored as a byte: connected 0, disconnected 1, end 2.
 */
namespace FreeNetUnity
{
    public enum NETWORK_EVENT : byte
    {
        connected,
        disconnected,
        end
    }
}
