/*
 * Ranks event severity, with Error as zero and Information as two.
 */
namespace Syrofen.SCADA.Domain
{
    public enum EventDetailsType
    {
        Error           = 0,
        Warning         = 1,
        Information     = 2
    }
}
