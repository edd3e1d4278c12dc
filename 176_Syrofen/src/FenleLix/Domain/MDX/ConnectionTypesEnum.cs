/*
 * Two connection kinds: straight pipe 0 and curved pipe 1.
 */
namespace Syrofen.FenleLix.Domain.MDX
{
    public enum ConnectionTypesEnum : int
    {
        StraightPipe,
        CurvedPipe
    }
}
