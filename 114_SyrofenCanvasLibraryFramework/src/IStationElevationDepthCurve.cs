/*
 * A list of station-elevation-depth records with accessors by row, a field lookup by name, and
 * Import from a file. Import takes a file name and an append flag, and CopyFrom takes an untyped
 * object.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework
{
    #region IStationElevationDepthCurve
    public interface IStationElevationDepthCurve : IStorageElement, IStorageAtom, INamable, ICloneable
    {
        IField Field(string name);
        int Count { get; }
        IList<IStationElevationDepth> StationElevationDepths { get; }
        double StationAt(int row);
        double ElevationAt(int row);
        double DepthAt(int row);
        void Import(string filename, bool append);

        void CopyFrom(object stationElevationDepthCurve);
    }
    #endregion
}
