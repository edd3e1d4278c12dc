using System;
using System.Linq;
using Syrofen.WcdXmlReader.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;
using System.Globalization;

namespace Syrofen.StormSewerProduct.Support.Application.Import
{
    /// <summary>
    /// Maps element type names from XML networks to domain element type ids. Matching ignores case
    /// and uses the invariant culture.
    /// </summary>
    public class StormSewerProductElementTypeMap : IElementTypeMap
    {
        public int ElementTypeIdFor(string elementTypeName)
        {
            switch (elementTypeName.ToLower(CultureInfo.InvariantCulture))
            {
                case "pressurepipe":
                    return (int)DomainElementType.StandardLinksElement;
                case "gravitypipe":
                    return (int)DomainElementType.GravityStandardLinksElement;
                case "outlet":
                    return (int)DomainElementType.OutletsElement;
                case "manhole":
                    return (int)DomainElementType.ManholeElement;
                case "junctionchamber":
                    return (int)DomainElementType.JunctionChamberElement;
                case "wetwell":
                    return (int)DomainElementType.WetWellElement;
                case "pump":
                    return (int)DomainElementType.PumpWaterElement;
                case "pressurejunction":
                    return (int)DomainElementType.PressureJunctionElement;
                // Both "pipe" and "gravitypipe" resolve to the same gravity link type.
                case "pipe":
                    // Plain pipes get mapped to gravity pipes in the storm sewer product.
                    return (int)DomainElementType.GravityStandardLinksElement;
                case "inlet":
                    return (int)DomainElementType.InletElement;
                // "junction" has no type of its own here and is treated as a manhole.
                case "junction":
                    return (int)DomainElementType.ManholeElement;
                default:
                    // Return an invalid element type if the string doesn't match.  This will result in an
                    // error when trying to read the element from XML.  For now this seems helpful to know
                    // when unsupported elements are placed in network files.
                    return -1;
            }
        }
    }
}
