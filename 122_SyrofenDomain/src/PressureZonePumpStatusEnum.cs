/*
 * AlwaysUse is 0 and so the default; DoNotUse is 1.
 */
namespace Syrofen.Domain
{
    public enum PressureZonePumpStatusEnum
    {
        AlwaysUse,
        DoNotUse
    }
}
