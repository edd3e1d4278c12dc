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
                    return (int)DomainElementType.PressurePipeElementManager;
                case "gravitypipe":
                    return (int)DomainElementType.ConduitElementManager;
                case "outlet":
                    return (int)DomainElementType.OutfallElementManager;
                case "manhole":
                    return (int)DomainElementType.ManholeElementManager;
                case "junctionchamber":
                    return (int)DomainElementType.JunctionChamberElementManager;
                case "wetwell":
                    return (int)DomainElementType.WetWellElementManager;
                case "pump":
                    return (int)DomainElementType.PumpElementManager;
                case "pressurejunction":
                    return (int)DomainElementType.PressureJunctionElementManager;
                // Both "pipe" and "gravitypipe" resolve to the same gravity link type.
                case "pipe":
                    // Plain pipes get mapped to gravity pipes in the storm sewer product.
                    return (int)DomainElementType.ConduitElementManager;
                case "inlet":
                    return (int)DomainElementType.CatchBasinElementManager;
                // "junction" has no type of its own here and is treated as a manhole.
                case "junction":
                    return (int)DomainElementType.ManholeElementManager;
                default:
                    // Return an invalid element type if the string doesn't match.  This will result in an
                    // error when trying to read the element from XML.  For now this seems helpful to know
                    // when unsupported elements are placed in network files.
                    return -1;
            }
        }
    }
}
