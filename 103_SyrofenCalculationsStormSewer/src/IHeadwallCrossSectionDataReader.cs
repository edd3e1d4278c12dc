/*
 * Headwall counterpart of ICrossSectionDataReader. It has the same fourteen maps under a Headwall
 * prefix, plus two culvert loss-coefficient lookups.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.StormSewer
{
    public interface IHeadwallCrossSectionDataReader : INodeDataReader, IElementDataReader, IDisposable
    {
        IDictionary HeadwallHasCrossSectionMap { get; }
        IDictionary HeadwallCrossSectionCxDataTypeMap{get;}
        IDictionary HeadwallCrossSectionTypeMap { get; }
        IDictionary HeadwallCatalogCrossSectionType_CatalogConduitIDMap { get; }
        IDictionary HeadwallCrossSectionRoughnessTypeMap { get; }
        IHmIDToDoubleDictionary HeadwallCrossSectionInvertMap { get; }
        IHmIDToDoubleDictionary HeadwallCrossSectionTrapizoidalCxType_CxBottomWidthMap { get; }
        IHmIDToDoubleDictionary HeadwallCrossSectionTrapizoidalCxType_CxLeftSideSlopeMap { get; }
        IHmIDToDoubleDictionary HeadwallCrossSectionTrapizoidalCxType_CxRightSideSlopeMap { get; }
        IHmIDToDoubleDictionary HeadwallCrossSectionTrapizoidalCxType_CxChannelDepthMap { get; }
        /// <summary>
        /// These are one roughness map per friction method, matching the CrossSectionPhysical_ maps
        /// by name.
        /// </summary>
        IHmIDToDoubleDictionary HeadwallCrossSectionPhysical_ManningsNMap { get; }
        IHmIDToDoubleDictionary HeadwallCrossSectionPhysical_HazenWilliamsCMap { get; }
        IHmIDToDoubleDictionary HeadwallCrossSectionPhysical_DarcyWeisbachEMap { get; }
        IHmIDToDoubleDictionary HeadwallCrossSectionPhysical_KuttersNMap { get; }

        /// <summary>
        /// The entrance coefficient is looked up by headwall id and the exit coefficient by endwall
        /// id, so one reader serves both ends of a culvert.
        /// </summary>
        double GetCulvertEntranceLossCoeff(int headwallElementID);
        double GetCulvertExitLossCoeff(int endwallElementID);
    }
}
