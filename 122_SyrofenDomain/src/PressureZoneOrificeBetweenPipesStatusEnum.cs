/*
 * Unlike the check valve status, DoNotUse here is 1, not 2.
 */
namespace Syrofen.Domain
{
    public enum PressureZoneOrificeBetweenPipesStatusEnum
    {
        AlwaysUse,
        DoNotUse
    }
}
