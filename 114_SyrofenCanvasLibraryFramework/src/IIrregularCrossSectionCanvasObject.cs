/*
 * A cross section given by left and right bank stations and by station-elevation pairs, with a
 * formatter and unit for each axis. UpdateGeometry sets the banks and the pairs in one call.
 * UpdateDimensionUnits takes each formatter directly before its unit, station first.
 */
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.CanvasLibrary.Framework
{
    #region IIrregularCrossSectionCanvasObject
    public interface IIrregularCrossSectionCanvasObject : ICanvasObject, IStorageAtom, INamable
    {
        double LeftBankStation { get; }
        double RightBankStation { get; }
        GenericPair<double, double>[] StationElevationPairs { get; }
        NumericFormatter StationNumericFormatter { get; }
        NumericFormatter ElevationNumericFormatter { get; }
        Unit StationUnit { get; }
        Unit ElevationUnit { get; }

        void UpdateGeometry( double leftBankStation, double rightBankStation, GenericPair<double, double>[] stationElevationPairs );
        void UpdateDimensionUnits( NumericFormatter stationNumericFormatter, Unit stationUnit, NumericFormatter elevationNumericFormatter, Unit elevationUnit);
    }   
    #endregion
}
