/*
 * AlwaysUse is 0 and DoNotUse is 2, leaving 1 unnamed.
 */
namespace Syrofen.Domain
{
    public enum PressureZoneCheckValveStatusEnum
    {
        AlwaysUse,
        DoNotUse = 2,
    }
}
