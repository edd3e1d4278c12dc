/*
 * A canvas object placed at a location with a scale and a rotation, each updated separately.
 * GetCenterPoint needs a driver, while GetTotalScale does not.
 */
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework
{
    #region IPointCanvasObject
    public interface IPointCanvasObject : ICanvasObject, IStorageAtom, INamable
    {
        GeometryPoint Location { get; }
        GeometryPoint Scale { get; }
        double Rotation { get; }

        GeometryPoint GetCenterPoint( ICanvasDriver canvasDriver );
        GeometryPoint GetTotalScale();
        void UpdateGeometry( GeometryPoint location );
        void UpdateScale( GeometryPoint scale );
        void UpdateRotation( double rotation );
    }
    #endregion
}
