/*
 * Three pipe choices numbered 0 to 2, defaulting to UseWhenClosedCheckValve.
 */
namespace Syrofen.Domain
{
    public enum PressureZonePipeStatusEnum
    {
        UseWhenClosedCheckValve,
        UseWhenClosed,
        DoNotUse
    }
}
