/*
 * Adds rim and invert elevation maps keyed by element id to the element reader contract.
 */
using System;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.StormSewer
{
    public interface INodeDataReader : IElementDataReader, IDisposable
    {
        IHmIDToDoubleDictionary ElementIdRimElevationMap { get; }
        IHmIDToDoubleDictionary PhysicalNodeInvertElevationMap { get; }
    }
}
