/*
 * Exposes per-element cross-section data as lookup maps. Untyped IDictionary maps hold type and
 * flag data. IHmIDToDoubleDictionary maps hold numeric values: the invert, the Trapizoidal
 * dimensions and one roughness map per friction method in their names.
 */
using System;
using System.Collections;
using Syrofen.Support.Support; 

namespace Syrofen.Calculations.StormSewer
{
    public interface ICrossSectionDataReader : INodeDataReader, IElementDataReader, IDisposable
    {
        IDictionary CrossSectionCxDataTypeMap{get;}
        IDictionary CrossSectionTypeMap { get; }
        IDictionary HasCrossSectionMap { get; }
        IDictionary CatalogCrossSectionType_CatalogConduitIDMap { get; }
        IDictionary CrossSectionRoughnessTypeMap { get; }
        IHmIDToDoubleDictionary CrossSectionInvertMap{get;}
        /// <summary>
        /// The four Trapizoidal maps together give bottom width, left and right side slopes and
        /// channel depth.
        /// </summary>
        IHmIDToDoubleDictionary CrossSectionTrapizoidalCxType_CxBottomWidthMap { get; }
        IHmIDToDoubleDictionary CrossSectionTrapizoidalCxType_CxLeftSideSlopeMap { get; }
        IHmIDToDoubleDictionary CrossSectionTrapizoidalCxType_CxRightSideSlopeMap { get; }
        IHmIDToDoubleDictionary CrossSectionTrapizoidalCxType_CxChannelDepthMap { get; }
        /// <summary>
        /// Four roughness maps, one per friction method named, all keyed by element id.
        /// </summary>
        IHmIDToDoubleDictionary CrossSectionPhysical_ManningsNMap { get; }
        IHmIDToDoubleDictionary CrossSectionPhysical_HazenWilliamsCMap { get; }
        IHmIDToDoubleDictionary CrossSectionPhysical_DarcyWeisbachEMap { get; }
        IHmIDToDoubleDictionary CrossSectionPhysical_KuttersNMap { get; }
    }
}
