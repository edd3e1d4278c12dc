/*
 * Three PIMP options, numbered 0 to 2 by declaration order.
 */
namespace Syrofen.FenleLix.Domain.MDX
{
    public enum PIMPTypesEnum : int
    {
        User,
        Classification,
        AsZoned
    }
}
