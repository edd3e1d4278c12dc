/*
 * Tracks a SCADA connection's lifecycle; Unknown is zero, so it is the default.
 */
namespace Syrofen.SCADA.Domain
{
    public enum ScadaConnectionState
    {
        Unknown,
        Connecting,
        Open,
        Closed,
        Failed
    }
}
