/*
 * Orifice placement choices: a bottom outlet or a side outlet.
 */
namespace Syrofen.StormSewer
{
    public enum CsStructureOrificeTypeEnum
    {
        CsBottomOutletType = 0,
        CsSideOutletType = 1,
    }
}
