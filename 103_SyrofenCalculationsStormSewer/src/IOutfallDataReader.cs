/*
 * Declares its own PhysicalNodeInvertElevationMap under the same name as INodeDataReader but does
 * not extend it, so no rim map is exposed here.
 */
using System;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.StormSewer
{
    public interface IOutfallDataReader : IElementDataReader, IDisposable
    {        
        IHmIDToDoubleDictionary PhysicalNodeInvertElevationMap { get; }
    }
}
