/*
 * Holds a fixed set of string constants naming element types, each value spelled exactly like its
 * member name.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
    /// <summary>
    /// A struct with only const members, so the names are read through the type itself and no
    /// instance ever carries any state.
    /// </summary>
    public struct GarvivikSupportElementTypeNames
    {
        public const string CatalogPipe = "CatalogPipe";
        public const string CompositeOutletStructure = "CompositeOutletStructure";
        public const string Profile = "Profile";
        public const string Pollutant = "Pollutant";
        public const string Aquifers = "Aquifers";
        public const string ControlSet = "ControlSet";
        public const string PumpCurve = "PumpCurve";
        public const string LandUse = "LandUse";
        public const string ControlStructureElement = "ControlStructureElement";
        public const string StormEvent = "StormEvent";
        /// <summary>
        /// Both RTK entries keep the capitalized RTK prefix in the value as well as the name.
        /// </summary>
        public const string RTKTables = "RTKTables";
        public const string RTKSetElementManager = "RTKSetElementManager";
    }
}
