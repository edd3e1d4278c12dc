/*
 * A canvas object whose geometry is a single diameter, with a formatter and unit for it;
 * UpdateDimensionUnits takes the formatter first, then the unit.
 */
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.CanvasLibrary.Framework
{
    #region ICircularCrossSectionCanvasObject
    public interface ICircularCrossSectionCanvasObject : ICanvasObject, IStorageAtom, INamable
    {
        double Diameter { get; }
        NumericFormatter DiameterNumericFormatter { get; }
        Unit DiameterUnit { get; }

        void UpdateGeometry( double diameter );
        void UpdateDimensionUnits( NumericFormatter diameterNumericFormatter, Unit diameterUnit );
    }
    #endregion
}
