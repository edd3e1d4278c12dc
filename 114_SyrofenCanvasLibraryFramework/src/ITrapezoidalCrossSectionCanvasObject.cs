/*
 * Declares a storable, namable canvas object for a trapezoidal cross-section. Its four dimensions
 * (height, bottom width, left slope and right slope) are read-only and are replaced together
 * through UpdateGeometry. Each dimension has a paired numeric formatter and unit, which are
 * replaced together through UpdateDimensionUnits.
 */
#region Using Directives

using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Units;
using Syrofen.Mapping;

#endregion

namespace Syrofen.CanvasLibrary.Framework
{
	public interface ITrapezoidalCrossSectionCanvasObject : ICanvasObject, IStorageAtom, INamable
	{
        #region Method Signatures

        /// <summary>
        /// All four dimensions arrive in one call, so a caller cannot leave the shape with one side
        /// changed and the others stale.
        /// </summary>
        void UpdateGeometry(double height, double bottomWidth, double leftSideSlope, double rightSideSlope);

        /// <summary>
        /// Arguments come as formatter and unit pairs, in the same dimension order as
        /// UpdateGeometry.
        /// </summary>
        void UpdateDimensionUnits(NumericFormatter heightNumericFormatter, Unit heightUnit,
                                  NumericFormatter bottomWidthNumericFormatter, Unit bottomWidthUnit,
                                  NumericFormatter leftSideSlopeNumericFormatter, Unit leftSideSlopeUnit,
                                  NumericFormatter rightSideSlopeNumericFormatter, Unit rightSideSlopeUnit);

        #endregion

        #region Properties
        double Height { get; }

        double BottomWidth { get; }

        double LeftSideSlope { get; }

        double RightSideSlope { get; }

        NumericFormatter HeightNumericFormatter { get; }

        NumericFormatter BottomWidthNumericFormatter { get; }

        NumericFormatter LeftSideSlopeNumericFormatter { get; }

        NumericFormatter RightSideSlopeNumericFormatter { get; }

        Unit HeightUnit { get; }

        Unit BottomWidthUnit { get; }

        Unit LeftSideSlopeUnit { get; }

        Unit RightSideSlopeUnit { get; }


        #endregion


    }
}
