/*
 * Cross-section data is given as trapezoidal or as generic.
 */
namespace Syrofen.StormSewer
{
    public enum CxDataTypeEnum
    {
        TrapizoidalCxType = 0,
        GenericCxType = 1,
    }
}
