/*
 * Two unit calculation methods: BS_8301 as 0 and EN_752 as 1.
 */
namespace Syrofen.FenleLix.Domain.MDX
{
    public enum UnitCalcMethodEnum : int
    {
        BS_8301,
        EN_752
    }
}
