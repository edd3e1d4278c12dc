/*
 * Three manhole connection kinds, numbered 0 to 2 by declaration order.
 */
namespace Syrofen.FenleLix.Domain.MDX
{
    public enum ManholeConnectionTypesEnum : int
    {
        StandardOpenManhole,
        SealedManhole,
        Transition
    }
}
