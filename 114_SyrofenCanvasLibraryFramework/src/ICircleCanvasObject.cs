/*
 * A canvas object with a diameter, a formatter and unit for that diameter, and a point array.
 * UpdateGeometry sets the points and the diameter together, and UpdateDimensionUnits takes the
 * formatter before the unit.
 */
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.CanvasLibrary.Framework
{
    #region ICircleCanvasObject
    public interface ICircleCanvasObject : ICanvasObject, IStorageAtom, INamable
    {
        double Diameter { get; }
        NumericFormatter DiameterNumericFormatter { get; }
        Unit DiameterUnit { get; }
        GeometryPoint[] Points { get; }

        void UpdateGeometry( GeometryPoint[] points, double diameter );
        void UpdateDimensionUnits( NumericFormatter diameterNumericFormatter, Unit diameterUnit );
    }
    #endregion
}
