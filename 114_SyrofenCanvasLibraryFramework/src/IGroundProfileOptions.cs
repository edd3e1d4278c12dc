/*
 * Ground profile settings: a read-only station-elevation-depth curve and a settable elevation data
 * type, with CopyFrom taking an untyped object.
 */
using System;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework
{
    #region IGroundProfileOptions
    public interface IGroundProfileOptions : IStorageElement, IStorageAtom, INamable, ICloneable
    {
        IStationElevationDepthCurve GroundElevationCurve { get; }
        ElevationDataType ElevationDataType { get; set; }

        void CopyFrom(object groundProfileOptions);
    }
    #endregion
}
