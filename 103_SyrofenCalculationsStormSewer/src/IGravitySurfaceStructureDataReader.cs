/*
 * Gravity-structure reader that adds a structure type map and diameter, length and width maps
 * keyed by id.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.StormSewer
{
    public interface IGravitySurfaceStructureDataReader : IGravityStructureDataReader, IGravityNodeDataReader, INodeDataReader, IElementDataReader, IDisposable
    {
        /// <summary>
        /// The type map is an untyped IDictionary, while the three sizes are double maps.
        /// </summary>
        IDictionary StructureTypeMap { get; }
        IHmIDToDoubleDictionary StructureDiameterMap { get; }
        IHmIDToDoubleDictionary StructureLengthMap { get; }
        IHmIDToDoubleDictionary StructureWidthMap { get; }
    }
}
