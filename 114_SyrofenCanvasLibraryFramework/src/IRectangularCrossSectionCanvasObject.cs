/*
 * A cross section given by a width and a height, each with a formatter and unit.
 * UpdateDimensionUnits takes width formatter, width unit, height formatter, height unit, an order
 * that differs from the property listing.
 */
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.CanvasLibrary.Framework
{
    #region IRectangularCrossSectionCanvasObject
    public interface IRectangularCrossSectionCanvasObject : ICanvasObject, IStorageAtom, INamable
    {
        double Width { get; }
        double Height { get; }
        NumericFormatter WidthNumericFormatter { get; }
        NumericFormatter HeightNumericFormatter { get; }
        Unit WidthUnit { get; }
        Unit HeightUnit { get; }

        void UpdateGeometry( double width, double height );
        void UpdateDimensionUnits( NumericFormatter widthNumericFormatter, Unit widthUnit, NumericFormatter heightNumericFormatter, Unit heightUnit );
    }
    #endregion
}
