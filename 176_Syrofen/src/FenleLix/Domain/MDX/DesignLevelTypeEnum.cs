/*
 * Design levels aligned by soffits (0) or by inverts (1).
 */
namespace Syrofen.FenleLix.Domain.MDX
{
    public enum DesignLevelTypeEnum : int
    {
        LevelSoffits,
        LevelInverts
    }
}
