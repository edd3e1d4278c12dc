/*
 * Four network kinds, Storm 0 through Existing 3, by declaration order.
 */
namespace Syrofen.FenleLix.Domain.MDX
{
    public enum NetworkTypeEnum : int
    {
        Storm,
        FoulMain,
        FoulFixture,
        Existing
    }
}
