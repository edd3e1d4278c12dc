/*
 * One cloneable record of station, elevation and depth, each of them settable.
 */
using System;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework
{
    #region IStationElevationDepth
    public interface IStationElevationDepth : ICloneable
    {
        double Station { get; set; }
        double Elevation { get; set; }
        double Depth { get; set; }    
    }
    #endregion
}
