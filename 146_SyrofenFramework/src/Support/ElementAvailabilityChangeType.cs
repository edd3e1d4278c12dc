/*
 * Whether elements became available or unavailable; Available is 0, the default.
 */
namespace Syrofen.Framework.Support
{
    public enum ElementAvailabilityChangeType
    {
        Available,
        Unavailable
    }
}
