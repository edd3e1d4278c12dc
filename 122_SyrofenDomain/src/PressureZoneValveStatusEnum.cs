/*
 * Five valve choices numbered 0 to 4, AlwaysUse 0, UseWhenClosedOrActive 4.
 */
namespace Syrofen.Domain
{
    public enum PressureZoneValveStatusEnum
    {
        AlwaysUse,
        UseWhenClosed,
        DoNotUse,
        UseWhenActive,
        UseWhenClosedOrActive
    }
}
