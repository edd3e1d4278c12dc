/*
 * Gravity-node reader that adds ground elevation and design options as per-id maps. Numeric
 * settings use IHmIDToDoubleDictionary; the others use IHmIDToObjectDictionary.
 */
using System;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.StormSewer
{
    public interface IGravityNodeDataReader : INodeDataReader, IElementDataReader, IDisposable
    {
        IHmIDToDoubleDictionary GravityNodeGroundElevationMap { get; }
        IHmIDToObjectDictionary LocalPipeMatchingConstraintsMap { get; }
        IHmIDToDoubleDictionary LocalMatchingOffsetMap { get; }
        /// <summary>
        /// AllowDropStructureMap, UseDropStructureToMinimizeCoverMap and MinimumDropDepthMap
        /// together hold the drop-structure settings.
        /// </summary>
        IHmIDToObjectDictionary AllowDropStructureMap { get; }
        IHmIDToObjectDictionary UseDropStructureToMinimizeCoverMap { get; }
        IHmIDToDoubleDictionary MinimumDropDepthMap { get; }
        IHmIDToObjectDictionary DesignStructureElevationMap { get; }
        IHmIDToDoubleDictionary DesiredSumpDepthMap { get; }
        IHmIDToObjectDictionary LocalPipeMatchTypeMap{get;}
    }
}
