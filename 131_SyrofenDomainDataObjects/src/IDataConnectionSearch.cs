/*
 * Returns link lengths for the given link element types under a geometry and a physical
 * alternative, rounded, in a chosen unit.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;


namespace Syrofen.Domain.DataObjects
{
    public interface IDataConnectionSearch
    {
        System.Collections.IDictionary GetLinkLenghts(
            HmIDCollection linkElementTypeIDs,
            int geometryAltID,
            int physicalAltID,
            double roundToNearest,
            UnitConversionManager.UnitIndex unitForResults);
    }
}
