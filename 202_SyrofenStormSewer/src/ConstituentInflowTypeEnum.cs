/*
 * Constituent inflow is given either as mass or as concentration.
 */
namespace Syrofen.StormSewer
{
    public enum ConstituentInflowTypeEnum
    {
        MassType = 0,
        ConcentrationType = 1,
    }
}
